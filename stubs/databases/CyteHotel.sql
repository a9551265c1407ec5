-- Stand-in for the database of another system: the hotel system (PMS), module 1 in IHIdentification.
-- It holds the hotel date (HOTETABL), the guests' folios, and the procedures the console runs in it:
-- FDK_Link_Auditoria when the database is registered, Create_View_Acc_FrontDesk and
-- FDK_Link_Accounting when it is linked to an accounting database.
-- All databases live on this one MariaDB server, so the @servidor arguments are only recorded.
DROP DATABASE IF EXISTS CyteHotel; CREATE DATABASE CyteHotel; USE CyteHotel;

CREATE TABLE IHIdentification (id_modulo INT NOT NULL, sistema VARCHAR(40) NOT NULL);
INSERT INTO IHIdentification VALUES (1, 'Hotel PMS');

CREATE TABLE HOTETABL (
  nombre_hotel VARCHAR(60) NOT NULL,
  fecha_hotelera DATETIME NOT NULL,
  base_auditoria VARCHAR(100) NOT NULL DEFAULT '',
  servidor_auditoria VARCHAR(100) NOT NULL DEFAULT '',
  base_contable VARCHAR(100) NOT NULL DEFAULT '',
  servidor_contable VARCHAR(100) NOT NULL DEFAULT ''
);
INSERT INTO HOTETABL (nombre_hotel, fecha_hotelera) VALUES ('Hotel Cyte Managua', '2025-03-15');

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
  (1001, '101', 'Ana Morales', '2025-03-14', '4101', 120.00, 0),
  (1002, '102', 'Luis Castillo', '2025-03-14', '4101', 95.00, 95.00),
  (1003, '101', 'Ana Morales', '2025-03-15', '4102', 34.50, 0);

DELIMITER //
-- Links the hotel to its audit database (the console passes <base_datos>_Aud).
CREATE PROCEDURE FDK_Link_Auditoria(p_base_datos VARCHAR(100), p_servidor VARCHAR(100))
BEGIN
  UPDATE HOTETABL SET base_auditoria = p_base_datos, servidor_auditoria = p_servidor;
END//

-- The front desk's movements in accounting form, per day and account.
CREATE PROCEDURE Create_View_Acc_FrontDesk()
BEGIN
  CREATE OR REPLACE VIEW Acc_FrontDesk AS
    SELECT fecha, cuenta, SUM(cargos) AS debe, SUM(abonos) AS haber FROM Folios GROUP BY fecha, cuenta;
END//

-- Links the hotel to an accounting database: records it and shows its chart of accounts as Cuentas_<base>.
CREATE PROCEDURE FDK_Link_Accounting(p_base_datos VARCHAR(100), p_servidor VARCHAR(100))
BEGIN
  DECLARE b VARCHAR(210) DEFAULT REPLACE(p_base_datos, '`', '``');
  UPDATE HOTETABL SET base_contable = p_base_datos, servidor_contable = p_servidor;
  SET @sql = CONCAT('CREATE OR REPLACE VIEW `Cuentas_', b, '` AS SELECT cuenta, nombre, tipo FROM `', b, '`.Cuentas');
  PREPARE st FROM @sql; EXECUTE st; DEALLOCATE PREPARE st;
END//
DELIMITER ;
