-- Stand-in for the database of another system: the inventory system, module 4 in IHIdentification,
-- with its day (STOKTABL.fecha_dia, and the accounting database it posts to), its points of sale and
-- articles, and the procedures the console runs in it: CreaVista_PVs when a hotel is linked to it,
-- CreaVista_cuentas when it is linked to accounting.
DROP DATABASE IF EXISTS CyteInventario; CREATE DATABASE CyteInventario; USE CyteInventario;

CREATE TABLE IHIdentification (id_modulo INT NOT NULL, sistema VARCHAR(40) NOT NULL);
INSERT INTO IHIdentification VALUES (4, 'Inventario');

CREATE TABLE STOKTABL (fecha_dia DATETIME NOT NULL, base_contable VARCHAR(100) NOT NULL);
INSERT INTO STOKTABL VALUES ('2025-03-15', 'CyteConta');

CREATE TABLE Puntos_Venta (id_pv INT NOT NULL PRIMARY KEY, nombre VARCHAR(60) NOT NULL);
INSERT INTO Puntos_Venta VALUES (1, 'Restaurante'), (2, 'Bar de la piscina');

CREATE TABLE Articulos (
  codigo VARCHAR(20) NOT NULL PRIMARY KEY,
  descripcion VARCHAR(60) NOT NULL,
  id_pv INT NOT NULL,
  cuenta VARCHAR(20) NOT NULL,
  existencia DECIMAL(12,2) NOT NULL DEFAULT 0
);
INSERT INTO Articulos VALUES
  ('A-001', 'Agua mineral', 2, '1105', 48),
  ('A-002', 'Cafe molido (kg)', 1, '1105', 6.5),
  ('A-003', 'Pan de la casa', 1, '1105', 30);

DELIMITER //
-- Points of sale with their articles and stock, as view Vista_PVs.
CREATE PROCEDURE CreaVista_PVs()
BEGIN
  CREATE OR REPLACE VIEW Vista_PVs AS
    SELECT p.id_pv, p.nombre, COUNT(a.codigo) AS articulos, COALESCE(SUM(a.existencia), 0) AS existencia
    FROM Puntos_Venta p LEFT JOIN Articulos a ON a.id_pv = p.id_pv GROUP BY p.id_pv, p.nombre;
END//

-- The chart of accounts of the accounting database named in STOKTABL, as view Vista_Cuentas.
CREATE PROCEDURE CreaVista_cuentas()
BEGIN
  SELECT REPLACE(base_contable, '`', '``') INTO @b FROM STOKTABL LIMIT 1;
  SET @sql = CONCAT('CREATE OR REPLACE VIEW Vista_Cuentas AS SELECT cuenta, nombre, tipo FROM `', @b, '`.Cuentas');
  PREPARE st FROM @sql; EXECUTE st; DEALLOCATE PREPARE st;
END//
DELIMITER ;
