-- Stand-in for the database of another system: the accounting system, module 2 in IHIdentification,
-- with its chart of accounts (Cuentas), its journal (Asientos, where a linked hotel posts its days) and
-- Create_View_PMS_Auto, which the console runs in it when a hotel PMS is linked to it.
-- All databases live on this one MariaDB server, so the @servidor argument is not used.
DROP DATABASE IF EXISTS CyteConta; CREATE DATABASE CyteConta; USE CyteConta;

CREATE TABLE IHIdentification (id_modulo INT NOT NULL, sistema VARCHAR(40) NOT NULL);
INSERT INTO IHIdentification VALUES (2, 'Contabilidad');

CREATE TABLE Cuentas (cuenta VARCHAR(20) NOT NULL PRIMARY KEY, nombre VARCHAR(60) NOT NULL, tipo CHAR(1) NOT NULL);
INSERT INTO Cuentas VALUES
  ('1101', 'Caja general', 'A'),
  ('1105', 'Inventario de alimentos y bebidas', 'A'),
  ('4101', 'Ingresos por hospedaje', 'I'),
  ('4102', 'Ingresos por alimentos y bebidas', 'I');

CREATE TABLE Asientos (
  id_asiento INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fecha DATE NOT NULL,
  cuenta VARCHAR(20) NOT NULL,
  debe DECIMAL(12,2) NOT NULL DEFAULT 0,
  haber DECIMAL(12,2) NOT NULL DEFAULT 0,
  origen VARCHAR(100) NOT NULL DEFAULT ''
);

DELIMITER //
-- The PMS's folios in accounting form, per day and account, as view Folios_<base>.
CREATE PROCEDURE Create_View_PMS_Auto(p_base_datos VARCHAR(100), p_servidor VARCHAR(100))
BEGIN
  DECLARE b VARCHAR(210) DEFAULT REPLACE(p_base_datos, '`', '``');
  SET @sql = CONCAT('CREATE OR REPLACE VIEW `Folios_', b, '` AS SELECT fecha, cuenta, SUM(cargos) AS debe, SUM(abonos) AS haber FROM `',
                    b, '`.Folios GROUP BY fecha, cuenta');
  PREPARE st FROM @sql; EXECUTE st; DEALLOCATE PREPARE st;
END//
DELIMITER ;
