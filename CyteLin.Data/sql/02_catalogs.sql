-- CyteLin management database: catalogs (companies, currencies, nationalities, taxes, links
-- between databases, servers and their services, report printers and papers).
-- Loaded after 01_core.sql, whose tables (Datos, Modulo, Terminales, SECUWCON and the operators'
-- printer configuration) some procedures here read.

CREATE TABLE Entidad (
  id_entidad INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL,
  logo MEDIUMTEXT NULL,
  direccion1 VARCHAR(400) NULL,
  telefonos VARCHAR(80) NULL,
  fax VARCHAR(40) NULL,
  e_mail VARCHAR(80) NULL,
  fecha_entidad DATETIME NULL,
  juego_activo INT NOT NULL DEFAULT 0,
  cedula VARCHAR(100) NULL,
  eliminado TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE SICLAMON (
  id_mone INT AUTO_INCREMENT PRIMARY KEY,
  cod_mone VARCHAR(3) NOT NULL,
  desc_mone VARCHAR(18) NOT NULL,
  tasa DOUBLE NOT NULL DEFAULT 0,
  comision DOUBLE NOT NULL DEFAULT 0,
  decimales INT NOT NULL DEFAULT 2,
  convertible TINYINT(1) NOT NULL DEFAULT 0,
  facturable TINYINT(1) NOT NULL DEFAULT 0,
  fecha_ult DATETIME NULL,
  refer_mone TINYINT(1) NOT NULL DEFAULT 0,
  eliminado TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE HOTENACI (
  id_naci INT AUTO_INCREMENT PRIMARY KEY,
  nacionalidad VARCHAR(3) NOT NULL,
  desc_nac VARCHAR(30) NOT NULL,
  eliminado TINYINT(1) NOT NULL DEFAULT 0
);

CREATE TABLE SICLAIMP (
  id_impu INT AUTO_INCREMENT PRIMARY KEY,
  desc_impu VARCHAR(30) NOT NULL,
  porc_impu DOUBLE NOT NULL DEFAULT 0,
  afecta_cange TINYINT(1) NOT NULL DEFAULT 0,
  nivel INT NOT NULL DEFAULT 0,
  apli_sup TINYINT(1) NOT NULL DEFAULT 0,
  eliminado TINYINT(1) NOT NULL DEFAULT 0
);

-- eliminado is a number here (Logica reads it with int.Parse)
CREATE TABLE Enlace_Datoss (
  id_enla_datos INT AUTO_INCREMENT PRIMARY KEY,
  id_datos_origen INT NOT NULL,
  id_datos_destino INT NOT NULL,
  eliminado INT NOT NULL DEFAULT 0
);

CREATE TABLE IcsServers (
  id_server INT AUTO_INCREMENT PRIMARY KEY,
  id_terminal INT NOT NULL,
  descripcion VARCHAR(50) NOT NULL,
  remoteport INT NOT NULL DEFAULT 0,
  eliminado INT NOT NULL DEFAULT 0
);

-- The services a server can run, and which of them run on each database of a server
CREATE TABLE IcsServicios (
  id_serv INT PRIMARY KEY,
  descripcion VARCHAR(50) NOT NULL
);

CREATE TABLE IcsServersServicios (
  id_server INT NOT NULL,
  id_datos INT NOT NULL,
  id_serv INT NOT NULL,
  automatico TINYINT(1) NOT NULL DEFAULT 0,
  manual TINYINT(1) NOT NULL DEFAULT 0,
  PRIMARY KEY (id_server, id_datos, id_serv)
);

-- Papers, and the printer type and paper of each report (tipo_impresora: 0 cheque, 1 invoice,
-- 2 receipt, 3 document, as Utils.cbTipoImpresoras lists them)
CREATE TABLE Papeles (
  id_papel INT AUTO_INCREMENT PRIMARY KEY,
  descripcion VARCHAR(50) NOT NULL,
  ancho INT NOT NULL DEFAULT 0,
  largo INT NOT NULL DEFAULT 0
);

CREATE TABLE Impresoras (
  id_repo INT AUTO_INCREMENT PRIMARY KEY,
  descripcion VARCHAR(100) NOT NULL DEFAULT '',
  tipo_impresora INT NOT NULL DEFAULT 3,
  id_papel INT NOT NULL DEFAULT 1,
  eliminado TINYINT(1) NOT NULL DEFAULT 0
);

INSERT INTO Entidad (nombre, fecha_entidad) VALUES ('CyteLin', NOW());
INSERT INTO SICLAMON (cod_mone, desc_mone, tasa, decimales, convertible, facturable, fecha_ult, refer_mone)
  VALUES ('NIO', 'Córdoba', 1, 2, 1, 1, NOW(), 1);
INSERT INTO IcsServicios (id_serv, descripcion) VALUES (1, 'Interfaces');
-- Letter: ancho and largo 0 make Informe pick the printer's own Letter size by name
INSERT INTO Papeles (id_papel, descripcion) VALUES (1, 'Letter');
-- The reports whose names Maestro.GetImpresoras translates; 15 is the one Informe.aspx prints
INSERT INTO Impresoras (id_repo, descripcion, tipo_impresora) VALUES
  (1, 'LblGENFactura', 1), (2, 'LblGENRecibo', 2), (3, 'LblGENCheque', 0),
  (4, 'LblREPPreimpresionFolio', 1), (5, 'LblFDKPCIERFacturasEmpresas', 1), (6, 'LblFDKProforma', 1),
  (7, 'LblREPDepAdelEF', 2), (8, 'LblREPDepAdelTarj', 2), (9, 'OFCanje', 3), (10, 'Prepagos', 2),
  (11, 'Notas', 3), (12, 'Reservas', 3), (13, 'RoomingList', 3), (14, 'TarjetaRegistro', 3),
  (15, 'LblGENDocumentos', 3);

DELIMITER $$

-- Empresas
CREATE PROCEDURE WMAN_Empresa_GetInfo()
BEGIN
  SELECT id_entidad, nombre, direccion1, telefonos, fax, e_mail, fecha_entidad, juego_activo, cedula, logo
  FROM Entidad WHERE eliminado = 0 ORDER BY id_entidad;
END$$

CREATE PROCEDURE WMAN_Empresa_RepInfo()
BEGIN
  SELECT id_entidad, nombre, direccion1, telefonos, fax, e_mail, fecha_entidad, cedula
  FROM Entidad WHERE eliminado = 0 ORDER BY nombre;
END$$

CREATE PROCEDURE WMAN_Empresa_PutInfo(IN p_id_entidad INT, IN p_nombre VARCHAR(50), IN p_direccion1 VARCHAR(400),
  IN p_telefonos VARCHAR(80), IN p_fax VARCHAR(40), IN p_e_mail VARCHAR(80), IN p_fecha_entidad DATETIME,
  IN p_juego_activo INT, IN p_cedula VARCHAR(100))
BEGIN
  IF p_id_entidad = 0 THEN
    INSERT INTO Entidad (nombre, direccion1, telefonos, fax, e_mail, fecha_entidad, juego_activo, cedula)
    VALUES (p_nombre, p_direccion1, p_telefonos, p_fax, p_e_mail, p_fecha_entidad, p_juego_activo, p_cedula);
    SET p_id_entidad = LAST_INSERT_ID();
  ELSE
    UPDATE Entidad SET nombre = p_nombre, direccion1 = p_direccion1, telefonos = p_telefonos, fax = p_fax,
      e_mail = p_e_mail, fecha_entidad = p_fecha_entidad, juego_activo = p_juego_activo, cedula = p_cedula
    WHERE id_entidad = p_id_entidad;
  END IF;
  SELECT p_id_entidad AS Id;
END$$

-- Monedas
CREATE PROCEDURE WGP_Monedas_GetInfo(IN p_id_mone INT, IN p_eliminado TINYINT(1))
BEGIN
  SELECT id_mone, cod_mone, desc_mone, tasa, comision, decimales, convertible, facturable, fecha_ult, refer_mone, eliminado
  FROM SICLAMON
  WHERE (p_id_mone = 0 OR id_mone = p_id_mone) AND (p_eliminado = 1 OR eliminado = 0)
  ORDER BY desc_mone;
END$$

CREATE PROCEDURE WGP_Monedas_RepInfo(IN p_eliminado TINYINT(1))
BEGIN
  SELECT cod_mone, desc_mone, tasa, comision, decimales, convertible, facturable
  FROM SICLAMON WHERE p_eliminado = 1 OR eliminado = 0 ORDER BY desc_mone;
END$$

CREATE PROCEDURE WGP_Monedas_PutInfo(IN p_id_mone INT, IN p_cod_mone VARCHAR(3), IN p_desc_mone VARCHAR(18),
  IN p_tasa DOUBLE, IN p_comision DOUBLE, IN p_decimales INT, IN p_convertible TINYINT(1), IN p_facturable TINYINT(1),
  IN p_fecha_ult DATETIME, IN p_refer_mone TINYINT(1), IN p_eliminado TINYINT(1))
BEGIN
  IF p_id_mone = 0 THEN
    INSERT INTO SICLAMON (cod_mone, desc_mone, tasa, comision, decimales, convertible, facturable, fecha_ult, refer_mone, eliminado)
    VALUES (p_cod_mone, p_desc_mone, p_tasa, p_comision, p_decimales, p_convertible, p_facturable, p_fecha_ult, p_refer_mone, p_eliminado);
    SET p_id_mone = LAST_INSERT_ID();
  ELSEIF p_eliminado = 1 THEN
    UPDATE SICLAMON SET eliminado = 1 WHERE id_mone = p_id_mone;
  ELSE
    UPDATE SICLAMON SET cod_mone = p_cod_mone, desc_mone = p_desc_mone, tasa = p_tasa, comision = p_comision,
      decimales = p_decimales, convertible = p_convertible, facturable = p_facturable, fecha_ult = p_fecha_ult,
      refer_mone = p_refer_mone, eliminado = 0
    WHERE id_mone = p_id_mone;
  END IF;
  SELECT p_id_mone AS Id;
END$$

-- Nacionalidades
CREATE PROCEDURE WGP_Nacionalidades_GetInfo(IN p_id_naci INT, IN p_eliminado TINYINT(1))
BEGIN
  SELECT id_naci, nacionalidad, desc_nac, eliminado
  FROM HOTENACI
  WHERE (p_id_naci = 0 OR id_naci = p_id_naci) AND (p_eliminado = 1 OR eliminado = 0)
  ORDER BY nacionalidad;
END$$

CREATE PROCEDURE WGP_Nacionalidades_RepInfo(IN p_eliminado TINYINT(1))
BEGIN
  SELECT nacionalidad, desc_nac
  FROM HOTENACI WHERE p_eliminado = 1 OR eliminado = 0 ORDER BY nacionalidad;
END$$

CREATE PROCEDURE WGP_Nacionalidades_PutInfo(IN p_id_naci INT, IN p_nacionalidad VARCHAR(3), IN p_desc_nac VARCHAR(30),
  IN p_eliminado TINYINT(1))
BEGIN
  IF p_id_naci = 0 THEN
    INSERT INTO HOTENACI (nacionalidad, desc_nac, eliminado) VALUES (p_nacionalidad, p_desc_nac, p_eliminado);
    SET p_id_naci = LAST_INSERT_ID();
  ELSEIF p_eliminado = 1 THEN
    UPDATE HOTENACI SET eliminado = 1 WHERE id_naci = p_id_naci;
  ELSE
    UPDATE HOTENACI SET nacionalidad = p_nacionalidad, desc_nac = p_desc_nac, eliminado = 0 WHERE id_naci = p_id_naci;
  END IF;
  SELECT p_id_naci AS Id;
END$$

-- Impuestos
CREATE PROCEDURE WGP_Impuestos_GetInfo(IN p_id_impu INT, IN p_eliminado TINYINT(1))
BEGIN
  SELECT id_impu, desc_impu, porc_impu, afecta_cange, nivel, apli_sup, eliminado
  FROM SICLAIMP
  WHERE (p_id_impu = 0 OR id_impu = p_id_impu) AND (p_eliminado = 1 OR eliminado = 0)
  ORDER BY nivel, desc_impu;
END$$

CREATE PROCEDURE WGP_Impuestos_RepInfo(IN p_eliminado TINYINT(1))
BEGIN
  SELECT desc_impu, porc_impu, afecta_cange, nivel, apli_sup
  FROM SICLAIMP WHERE p_eliminado = 1 OR eliminado = 0 ORDER BY nivel, desc_impu;
END$$

CREATE PROCEDURE WGP_Impuestos_PutInfo(IN p_id_impu INT, IN p_desc_impu VARCHAR(30), IN p_porc_impu DOUBLE,
  IN p_afecta_cange TINYINT(1), IN p_nivel INT, IN p_apli_sup TINYINT(1), IN p_eliminado TINYINT(1))
BEGIN
  IF p_id_impu = 0 THEN
    INSERT INTO SICLAIMP (desc_impu, porc_impu, afecta_cange, nivel, apli_sup, eliminado)
    VALUES (p_desc_impu, p_porc_impu, p_afecta_cange, p_nivel, p_apli_sup, p_eliminado);
    SET p_id_impu = LAST_INSERT_ID();
  ELSEIF p_eliminado = 1 THEN
    UPDATE SICLAIMP SET eliminado = 1 WHERE id_impu = p_id_impu;
  ELSE
    UPDATE SICLAIMP SET desc_impu = p_desc_impu, porc_impu = p_porc_impu, afecta_cange = p_afecta_cange,
      nivel = p_nivel, apli_sup = p_apli_sup, eliminado = 0
    WHERE id_impu = p_id_impu;
  END IF;
  SELECT p_id_impu AS Id;
END$$

-- Enlaces entre bases de datos
CREATE PROCEDURE WMAN_EnlaceDatos_GetInfo(IN p_id_enlace INT, IN p_eliminado TINYINT(1))
BEGIN
  SELECT id_enla_datos, id_datos_origen, id_datos_destino, eliminado
  FROM Enlace_Datoss
  WHERE (p_id_enlace = 0 OR id_enla_datos = p_id_enlace) AND (p_eliminado = 1 OR eliminado = 0)
  ORDER BY id_enla_datos;
END$$

CREATE PROCEDURE WMAN_EnlaceDatos_RepInfo(IN p_eliminado TINYINT(1))
BEGIN
  SELECT e.id_enla_datos, o.descripcion AS origen, d.descripcion AS destino
  FROM Enlace_Datoss e
  LEFT JOIN Datos o ON o.id_datos = e.id_datos_origen
  LEFT JOIN Datos d ON d.id_datos = e.id_datos_destino
  WHERE p_eliminado = 1 OR e.eliminado = 0
  ORDER BY o.descripcion, d.descripcion;
END$$

CREATE PROCEDURE WMAN_EnlaceDatos_PutInfo(IN p_id_enla_datos INT, IN p_id_datos_origen INT, IN p_id_datos_destino INT,
  IN p_eliminado INT)
BEGIN
  IF p_id_enla_datos = 0 THEN
    INSERT INTO Enlace_Datoss (id_datos_origen, id_datos_destino, eliminado)
    VALUES (p_id_datos_origen, p_id_datos_destino, p_eliminado);
    SET p_id_enla_datos = LAST_INSERT_ID();
  ELSEIF p_eliminado <> 0 THEN
    UPDATE Enlace_Datoss SET eliminado = p_eliminado WHERE id_enla_datos = p_id_enla_datos;
  ELSE
    UPDATE Enlace_Datoss SET id_datos_origen = p_id_datos_origen, id_datos_destino = p_id_datos_destino, eliminado = 0
    WHERE id_enla_datos = p_id_enla_datos;
  END IF;
  SELECT p_id_enla_datos AS Id;
END$$

CREATE PROCEDURE WMAN_DatosEnlace_GetCombo()
BEGIN
  SELECT d.id_datos, d.descripcion, m.desc_modulo AS des_modulo
  FROM Datos d LEFT JOIN Modulo m ON m.id_modulo = d.id_modulo
  WHERE d.eliminado = 0
  ORDER BY d.descripcion;
END$$

-- Servidores de servicios
CREATE PROCEDURE WGP_ServidoresServicios_GetInfo(IN p_id_server INT, IN p_eliminado TINYINT(1))
BEGIN
  SELECT id_server, id_terminal, descripcion, remoteport, eliminado
  FROM IcsServers
  WHERE (p_id_server = 0 OR id_server = p_id_server) AND (p_eliminado = 1 OR eliminado = 0)
  ORDER BY descripcion;
END$$

CREATE PROCEDURE WGP_ServidoresServicios_RepInfo(IN p_eliminado TINYINT(1))
BEGIN
  SELECT s.id_server, s.descripcion, t.nombre AS terminal, s.remoteport, v.descripcion AS servicio,
    ss.automatico, ss.manual
  FROM IcsServers s
  LEFT JOIN Terminales t ON t.id_terminal = s.id_terminal
  LEFT JOIN IcsServersServicios ss ON ss.id_server = s.id_server
  LEFT JOIN IcsServicios v ON v.id_serv = ss.id_serv
  WHERE p_eliminado = 1 OR s.eliminado = 0
  ORDER BY s.descripcion, v.descripcion;
END$$

CREATE PROCEDURE WGP_ServidoresServicios_PutInfo(IN p_id_server INT, IN p_id_terminal INT, IN p_descripcion VARCHAR(50),
  IN p_remoteport INT, IN p_eliminado INT)
BEGIN
  IF p_id_server = 0 THEN
    INSERT INTO IcsServers (id_terminal, descripcion, remoteport, eliminado)
    VALUES (p_id_terminal, p_descripcion, p_remoteport, p_eliminado);
    SET p_id_server = LAST_INSERT_ID();
  ELSEIF p_eliminado <> 0 THEN
    UPDATE IcsServers SET eliminado = p_eliminado WHERE id_server = p_id_server;
  ELSE
    UPDATE IcsServers SET id_terminal = p_id_terminal, descripcion = p_descripcion, remoteport = p_remoteport, eliminado = 0
    WHERE id_server = p_id_server;
  END IF;
  SELECT p_id_server AS Id;
END$$

CREATE PROCEDURE WGP_Terminal_GetCombo()
BEGIN
  SELECT id_terminal, nombre FROM Terminales WHERE activa = 1 ORDER BY nombre;
END$$

CREATE PROCEDURE WGP_Servidor_GetInfo()
BEGIN
  SELECT s.id_server, s.descripcion, t.nombre AS terminal, s.remoteport
  FROM IcsServers s LEFT JOIN Terminales t ON t.id_terminal = s.id_terminal
  WHERE s.eliminado = 0
  ORDER BY s.descripcion;
END$$

-- Servicios de un servidor en una base de datos
CREATE PROCEDURE WGP_Servicios_GetInfo(IN p_id_server INT, IN p_id_datos INT)
BEGIN
  SELECT v.id_serv, v.descripcion, COALESCE(ss.automatico, 0) AS automatico, COALESCE(ss.manual, 0) AS manual
  FROM IcsServicios v
  LEFT JOIN IcsServersServicios ss ON ss.id_serv = v.id_serv AND ss.id_server = p_id_server AND ss.id_datos = p_id_datos
  ORDER BY v.id_serv;
END$$

CREATE PROCEDURE WGP_Servicios_PutInfo(IN p_id_server INT, IN p_id_datos INT, IN p_id_serv VARCHAR(50),
  IN p_automatico INT, IN p_manual INT)
BEGIN
  INSERT INTO IcsServersServicios (id_server, id_datos, id_serv, automatico, manual)
  VALUES (p_id_server, p_id_datos, p_id_serv, p_automatico <> 0, p_manual <> 0)
  ON DUPLICATE KEY UPDATE automatico = p_automatico <> 0, manual = p_manual <> 0;
  SELECT p_id_serv AS Id;
END$$

-- Impresoras de reportes y papeles
CREATE PROCEDURE WMAN_Impresora_GetInfo(IN p_id_oper INT, IN p_id_repo INT)
BEGIN
  -- The printer for the report's type: the operator's own, else the system's (SECUWCON)
  DECLARE v_tipo INT DEFAULT (SELECT tipo_impresora FROM Impresoras WHERE id_repo = p_id_repo);
  SELECT COALESCE(
    (SELECT NULLIF(CASE v_tipo WHEN 0 THEN impresora_cheq WHEN 1 THEN impresora_fact
                                WHEN 2 THEN impresora_rec ELSE impresora END, '')
     FROM WMAN_ConfiguracionUsuario WHERE IdOperador = p_id_oper LIMIT 1),
    (SELECT CASE v_tipo WHEN 0 THEN impresora_sys_cheq WHEN 1 THEN impresora_sys_fact
                        WHEN 2 THEN impresora_sys_rec ELSE impresora_sys END
     FROM SECUWCON WHERE IdConfiguracion = 1), '') AS impresora_sys;
END$$

CREATE PROCEDURE WMAN_ImpresoraPapel_GetInfo(IN p_id_repo INT)
BEGIN
  SELECT p.id_papel, p.descripcion, p.ancho, p.largo
  FROM Impresoras i JOIN Papeles p ON p.id_papel = i.id_papel
  WHERE i.id_repo = p_id_repo;
END$$

CREATE PROCEDURE WMAN_Impresoras_GetInfo()
BEGIN
  SELECT id_repo, descripcion, tipo_impresora, id_papel
  FROM Impresoras WHERE eliminado = 0 ORDER BY id_repo;
END$$

CREATE PROCEDURE WMAN_Impresoras_PutInfo(IN p_id_repo INT, IN p_tipo_impresora INT, IN p_id_papel INT)
BEGIN
  IF p_id_repo = 0 THEN
    INSERT INTO Impresoras (tipo_impresora, id_papel) VALUES (p_tipo_impresora, p_id_papel);
    SET p_id_repo = LAST_INSERT_ID();
  ELSE
    UPDATE Impresoras SET tipo_impresora = p_tipo_impresora, id_papel = p_id_papel WHERE id_repo = p_id_repo;
  END IF;
  SELECT p_id_repo AS Id;
END$$

CREATE PROCEDURE WMAN_ConfiguracionImpresoras_PutDatos(IN p_impresora_sys VARCHAR(500), IN p_impresora_sys_cheq VARCHAR(500),
  IN p_impresora_sys_fact VARCHAR(500), IN p_impresora_sys_rec VARCHAR(500))
BEGIN
  UPDATE SECUWCON SET impresora_sys = p_impresora_sys, impresora_sys_cheq = p_impresora_sys_cheq,
    impresora_sys_fact = p_impresora_sys_fact, impresora_sys_rec = p_impresora_sys_rec
  WHERE IdConfiguracion = 1;
END$$

CREATE PROCEDURE WMAN_Papeles_GetInfo()
BEGIN
  SELECT id_papel, descripcion, ancho, largo FROM Papeles ORDER BY id_papel;
END$$

DELIMITER ;
