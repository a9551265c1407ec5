-- Stand-in for the database of another system: the hotel management system ("hotelero"), module 3
-- in IHIdentification, with its guests' folios and the procedures the console runs in it when it is
-- linked to a hotel PMS (Create_View_PMS_Auto, Create_Fn_Proc_Auto; Delete_Fn_Proc_Auto undoes them),
-- to an accounting database (Create_View_Acc_Auto, Create_Proc_Acc_Auto) or to an inventory
-- (Create_View_Inv_Auto). Each object it creates is named after the database it reads.
-- All databases live on this one MariaDB server, so the @servidor arguments are not used.
DROP DATABASE IF EXISTS CyteHotelero; CREATE DATABASE CyteHotelero; USE CyteHotelero;

CREATE TABLE IHIdentification (id_modulo INT NOT NULL, sistema VARCHAR(40) NOT NULL);
INSERT INTO IHIdentification VALUES (3, 'Hotel');

CREATE TABLE Folios (
  folio INT NOT NULL PRIMARY KEY,
  habitacion VARCHAR(10) NOT NULL,
  huesped VARCHAR(60) NOT NULL,
  fecha DATE NOT NULL,
  cuenta VARCHAR(20) NOT NULL,
  cargos DECIMAL(12,2) NOT NULL DEFAULT 0,
  abonos DECIMAL(12,2) NOT NULL DEFAULT 0
);
INSERT INTO Folios VALUES
  (501, '201', 'Marta Rivas', '2025-03-15', '4101', 80.00, 0),
  (502, '202', 'Jorge Ortega', '2025-03-15', '4102', 22.00, 22.00);

DELIMITER //
-- The PMS's folios, as view Folios_<base>.
CREATE PROCEDURE Create_View_PMS_Auto(p_base_datos VARCHAR(100), p_servidor VARCHAR(100))
BEGIN
  DECLARE b VARCHAR(210) DEFAULT REPLACE(p_base_datos, '`', '``');
  SET @sql = CONCAT('CREATE OR REPLACE VIEW `Folios_', b, '` AS SELECT * FROM `', b, '`.Folios');
  PREPARE st FROM @sql; EXECUTE st; DEALLOCATE PREPARE st;
END//

-- Function Saldo_<base>(habitacion): a room's balance in the PMS; with p_vistas = 1 also its views.
CREATE PROCEDURE Create_Fn_Proc_Auto(p_base_datos VARCHAR(100), p_servidor VARCHAR(100), p_vistas INT)
BEGIN
  DECLARE b VARCHAR(210) DEFAULT REPLACE(p_base_datos, '`', '``');
  SET @sql = CONCAT('DROP FUNCTION IF EXISTS `Saldo_', b, '`');
  PREPARE st FROM @sql; EXECUTE st;
  SET @sql = CONCAT('CREATE FUNCTION `Saldo_', b, '`(p_habitacion VARCHAR(10)) RETURNS DECIMAL(12,2) READS SQL DATA ',
                    'RETURN (SELECT COALESCE(SUM(cargos - abonos), 0) FROM `', b, '`.Folios WHERE habitacion = p_habitacion)');
  PREPARE st FROM @sql; EXECUTE st; DEALLOCATE PREPARE st;
  IF p_vistas = 1 THEN CALL Create_View_PMS_Auto(p_base_datos, p_servidor); END IF;
END//

-- Removes the link to a PMS: its function and, with p_vistas = 1, its views.
CREATE PROCEDURE Delete_Fn_Proc_Auto(p_base_datos VARCHAR(100), p_vistas INT)
BEGIN
  DECLARE b VARCHAR(210) DEFAULT REPLACE(p_base_datos, '`', '``');
  SET @sql = CONCAT('DROP FUNCTION IF EXISTS `Saldo_', b, '`');
  PREPARE st FROM @sql; EXECUTE st;
  IF p_vistas = 1 THEN
    SET @sql = CONCAT('DROP VIEW IF EXISTS `Folios_', b, '`');
    PREPARE st FROM @sql; EXECUTE st;
  END IF;
  DEALLOCATE PREPARE st;
END//

-- The accounting database's chart of accounts, as view Cuentas_<base>.
CREATE PROCEDURE Create_View_Acc_Auto(p_base_datos VARCHAR(100), p_servidor VARCHAR(100))
BEGIN
  DECLARE b VARCHAR(210) DEFAULT REPLACE(p_base_datos, '`', '``');
  SET @sql = CONCAT('CREATE OR REPLACE VIEW `Cuentas_', b, '` AS SELECT cuenta, nombre, tipo FROM `', b, '`.Cuentas');
  PREPARE st FROM @sql; EXECUTE st; DEALLOCATE PREPARE st;
END//

-- Procedure Poliza_<base>(fecha): posts the day's folios into the accounting database's journal.
CREATE PROCEDURE Create_Proc_Acc_Auto(p_base_datos VARCHAR(100), p_servidor VARCHAR(100))
BEGIN
  DECLARE b VARCHAR(210) DEFAULT REPLACE(p_base_datos, '`', '``');
  SET @sql = CONCAT('DROP PROCEDURE IF EXISTS `Poliza_', b, '`');
  PREPARE st FROM @sql; EXECUTE st;
  SET @sql = CONCAT('CREATE PROCEDURE `Poliza_', b, '`(p_fecha DATE) ',
                    'INSERT INTO `', b, '`.Asientos (fecha, cuenta, debe, haber, origen) ',
                    'SELECT fecha, cuenta, SUM(cargos), SUM(abonos), DATABASE() FROM Folios WHERE fecha = p_fecha GROUP BY fecha, cuenta');
  PREPARE st FROM @sql; EXECUTE st; DEALLOCATE PREPARE st;
END//

-- The inventory's articles, as view Articulos_<base>.
CREATE PROCEDURE Create_View_Inv_Auto(p_base_datos VARCHAR(100), p_servidor VARCHAR(100))
BEGIN
  DECLARE b VARCHAR(210) DEFAULT REPLACE(p_base_datos, '`', '``');
  SET @sql = CONCAT('CREATE OR REPLACE VIEW `Articulos_', b, '` AS SELECT * FROM `', b, '`.Articulos');
  PREPARE st FROM @sql; EXECUTE st; DEALLOCATE PREPARE st;
END//
DELIMITER ;
