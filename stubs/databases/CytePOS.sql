-- Stand-in for the database of another system: the point of sale, module 8 in IHIdentification,
-- with its sales and the procedures the console runs in it when it is linked to a hotel
-- (Create_Views_Enlace_POS, Create_Fn_Proc_Auto).
-- All databases live on this one MariaDB server, so the @servidor argument is not used.
DROP DATABASE IF EXISTS CytePOS; CREATE DATABASE CytePOS; USE CytePOS;

CREATE TABLE IHIdentification (id_modulo INT NOT NULL, sistema VARCHAR(40) NOT NULL);
INSERT INTO IHIdentification VALUES (8, 'Punto de venta');

CREATE TABLE Ventas (
  ticket INT NOT NULL PRIMARY KEY,
  fecha DATE NOT NULL,
  habitacion VARCHAR(10) NULL,
  total DECIMAL(12,2) NOT NULL
);
INSERT INTO Ventas VALUES (9001, '2025-03-15', '101', 34.50), (9002, '2025-03-15', NULL, 12.00), (9003, '2025-03-15', '201', 18.25);

DELIMITER //
-- The sales charged to a room, which the hotel reads, as view Ventas_Habitacion.
CREATE PROCEDURE Create_Views_Enlace_POS()
BEGIN
  CREATE OR REPLACE VIEW Ventas_Habitacion AS SELECT ticket, fecha, habitacion, total FROM Ventas WHERE habitacion IS NOT NULL;
END//

-- Function Huesped_<base>(habitacion): the guest in a room of the linked hotel, to charge a sale to.
CREATE PROCEDURE Create_Fn_Proc_Auto(p_base_datos VARCHAR(100), p_servidor VARCHAR(100))
BEGIN
  DECLARE b VARCHAR(210) DEFAULT REPLACE(p_base_datos, '`', '``');
  SET @sql = CONCAT('DROP FUNCTION IF EXISTS `Huesped_', b, '`');
  PREPARE st FROM @sql; EXECUTE st;
  SET @sql = CONCAT('CREATE FUNCTION `Huesped_', b, '`(p_habitacion VARCHAR(10)) RETURNS VARCHAR(60) READS SQL DATA ',
                    'RETURN (SELECT huesped FROM `', b, '`.Folios WHERE habitacion = p_habitacion ORDER BY fecha DESC LIMIT 1)');
  PREPARE st FROM @sql; EXECUTE st; DEALLOCATE PREPARE st;
END//
DELIMITER ;
