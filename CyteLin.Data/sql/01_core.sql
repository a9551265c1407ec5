-- CyteLin management database (CyteLinMan; the tests' CyteLinTest), core part: tables, procedures and seed rows.
-- MariaDB dialect; loaded by CyteLin.Data/mariadb-start.sh (--fresh, --tests) after CREATE DATABASE.
-- Terminales.activa and Juegos_Datos.activo are 1 for a usable row (their combos read = 1; the page's
-- delete flag reaches their Put procedures as 0); Modulo.activo is stored as given (its combo reads = 0,
-- its Put logs it as delete).

-- General configuration (row IdConfiguracion = 1)
CREATE TABLE SECUWCON (
  IdConfiguracion INT NOT NULL PRIMARY KEY,
  NombreEmpresa VARCHAR(100) NOT NULL DEFAULT '',
  ImpuestoVentas FLOAT NOT NULL DEFAULT 0,
  impresora_sys VARCHAR(500) NOT NULL DEFAULT '',
  impresora_sys_cheq VARCHAR(500) NOT NULL DEFAULT '',
  impresora_sys_fact VARCHAR(500) NOT NULL DEFAULT '',
  impresora_sys_rec VARCHAR(500) NOT NULL DEFAULT '',
  tiempo_sesion INT NOT NULL DEFAULT 60
);

-- Web settings (row IdConfigWeb = 94)
CREATE TABLE WebConfig (
  IdConfigWeb INT NOT NULL PRIMARY KEY,
  Captcha TINYINT(1) NOT NULL DEFAULT 0
);

-- Hotel date of the management database (Access.GetFechaHotelera on CONEXION_MAIN)
CREATE TABLE HOTETABL (
  fecha_hotelera DATETIME NOT NULL
);

CREATE TABLE Terminales (
  id_terminal INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(100) NOT NULL,
  activa TINYINT(1) NOT NULL DEFAULT 1
);

-- Entities (sets of databases)
CREATE TABLE Juegos_Datos (
  id_juego INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  descripcion VARCHAR(50) NOT NULL,
  activo TINYINT(1) NOT NULL DEFAULT 1,
  log_sheet TINYINT(1) NOT NULL DEFAULT 0,
  front_principal INT NOT NULL DEFAULT 0
);

CREATE TABLE Modulo (
  id_modulo INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  desc_modulo VARCHAR(50) NOT NULL,
  conexion VARCHAR(20) NOT NULL DEFAULT '',
  base_datos VARCHAR(20) NOT NULL DEFAULT '',
  activo TINYINT(1) NOT NULL DEFAULT 0
);

-- Databases; password stored through Seguridad.PassED
CREATE TABLE Datos (
  id_datos INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_juego INT NOT NULL,
  id_modulo INT NOT NULL,
  base_datos VARCHAR(30) NOT NULL,
  descripcion VARCHAR(32) NOT NULL DEFAULT '',
  origen_datos VARCHAR(30) NOT NULL DEFAULT '',
  login VARCHAR(40) NOT NULL DEFAULT '',
  password VARCHAR(15) NOT NULL DEFAULT '',
  servidor VARCHAR(40) NOT NULL DEFAULT '',
  backup_antes VARCHAR(40) NOT NULL DEFAULT '',
  backup_desp VARCHAR(40) NOT NULL DEFAULT '',
  linked_server VARCHAR(100) NOT NULL DEFAULT '',
  eliminado INT NOT NULL DEFAULT 0
);

CREATE TABLE Aplicaciones (
  id_app INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_modulo INT NOT NULL,
  desc_app VARCHAR(80) NOT NULL,
  icono VARCHAR(100) NOT NULL DEFAULT 'folder.png'
);

-- Options; id_opc is the permission code the code checks (980001, 940001 ...)
CREATE TABLE Opciones (
  id_opc INT NOT NULL PRIMARY KEY,
  id_app INT NOT NULL,
  desc_opc VARCHAR(100) NOT NULL,
  va_log_sheet TINYINT(1) NOT NULL DEFAULT 1,
  id_parent INT NOT NULL DEFAULT 0,
  historico TINYINT(1) NOT NULL DEFAULT 0,
  direccion VARCHAR(200) NOT NULL DEFAULT '',
  icono VARCHAR(100) NOT NULL DEFAULT 'application.png',
  orden INT NOT NULL DEFAULT 0
);

-- Templates
CREATE TABLE Tip_Operador (
  id_tip_oper INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(15) NOT NULL,
  descripcion VARCHAR(50) NOT NULL DEFAULT '',
  eliminado INT NOT NULL DEFAULT 0
);

-- Operators; password and clave_tarj stored through Seguridad.PassED; id_tip_oper = template
CREATE TABLE Usuario (
  id_oper INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(50) NOT NULL,
  descripcion VARCHAR(50) NOT NULL DEFAULT '',
  password VARCHAR(30) NOT NULL DEFAULT '',
  fecha_creac DATETIME NOT NULL,
  fecha_clave DATETIME NOT NULL,
  dias_clave INT NOT NULL DEFAULT 0,
  activo TINYINT(1) NOT NULL DEFAULT 1,
  cambio_clave TINYINT(1) NOT NULL DEFAULT 0,
  Fecha_acceso DATETIME NOT NULL,
  layout TEXT,
  admin TINYINT(1) NOT NULL DEFAULT 0,
  layout_acc TEXT,
  layout_pos TEXT,
  layout_inv TEXT,
  layout_fa TEXT,
  layout_pr TEXT,
  clave_tarj VARCHAR(50) NOT NULL DEFAULT '',
  eliminado INT NOT NULL DEFAULT 0,
  id_tip_oper INT NOT NULL DEFAULT 0
);

-- Permissions: operator on databases / options, template on databases / options
CREATE TABLE Oper_Datos (
  id_oper INT NOT NULL,
  id_datos INT NOT NULL,
  PRIMARY KEY (id_oper, id_datos)
);
CREATE TABLE Oper_Opciones (
  id_oper INT NOT NULL,
  id_opc INT NOT NULL,
  PRIMARY KEY (id_oper, id_opc)
);
CREATE TABLE Tip_Oper_Datos (
  id_tip_oper INT NOT NULL,
  id_datos INT NOT NULL,
  PRIMARY KEY (id_tip_oper, id_datos)
);
CREATE TABLE Tip_Oper_Opciones (
  id_tip_oper INT NOT NULL,
  id_opc INT NOT NULL,
  PRIMARY KEY (id_tip_oper, id_opc)
);

-- The operator's own menu
CREATE TABLE AccordionUser (
  id_oper INT NOT NULL,
  id_opc INT NOT NULL,
  orden INT NOT NULL DEFAULT 0,
  PRIMARY KEY (id_oper, id_opc)
);

-- Printers of each operator (WMAN_ConfiguracionUsuario_*)
CREATE TABLE WMAN_ConfiguracionUsuario (
  IdOperador INT NOT NULL PRIMARY KEY,
  impresora VARCHAR(500) NOT NULL DEFAULT '',
  impresora_cheq VARCHAR(500) NOT NULL DEFAULT '',
  impresora_fact VARCHAR(500) NOT NULL DEFAULT '',
  impresora_rec VARCHAR(500) NOT NULL DEFAULT ''
);

-- Activity log; each row names an existing operator
CREATE TABLE Log_Sheet (
  id_log_sheet INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Marca DATETIME NOT NULL,
  id_terminal INT,
  observaciones VARCHAR(2000) NOT NULL DEFAULT '',
  id_oper INT NOT NULL,
  id_datos INT,
  id_opc INT NOT NULL,
  KEY (Marca),
  FOREIGN KEY (id_oper) REFERENCES Usuario (id_oper)
);

DELIMITER $$

-- Menu: IdUsuario 0 gives every application (Padre 0) followed by its options (Padre = id_app);
-- another id gives the operator's own menu (one LblGENMyMenu header, then its options by Orden).
-- Labels are the same for every LangCode.
CREATE PROCEDURE Accordion(IN p_id_oper INT, IN p_lang VARCHAR(5))
BEGIN
  IF p_id_oper = 0 THEN
    SELECT IdOpcion, Padre, Descripcion, Direccion, Icono, Orden FROM (
      SELECT a.id_app AS IdOpcion, 0 AS Padre, a.desc_app AS Descripcion, '' AS Direccion, a.icono AS Icono, 0 AS Orden, a.id_app AS k1, 0 AS k2
      FROM Aplicaciones a WHERE EXISTS (SELECT * FROM Opciones o WHERE o.id_app = a.id_app AND o.direccion <> '')
      UNION ALL
      SELECT o.id_opc, o.id_app, o.desc_opc, o.direccion, o.icono, o.orden, o.id_app, 1
      FROM Opciones o WHERE o.direccion <> '') m
    ORDER BY k1, k2, Orden, IdOpcion;
  ELSE
    SELECT 0 AS IdOpcion, 0 AS Padre, 'LblGENMyMenu' AS Descripcion, '' AS Direccion, 'star.png' AS Icono, 0 AS Orden
    UNION ALL
    SELECT o.id_opc, o.id_app, o.desc_opc, o.direccion, o.icono, u.orden
    FROM AccordionUser u INNER JOIN Opciones o ON o.id_opc = u.id_opc
    WHERE u.id_oper = p_id_oper
    ORDER BY Padre <> 0, Orden, IdOpcion;
  END IF;
END$$

-- Adds (Activar = 1) or removes an option of the operator's own menu
CREATE PROCEDURE AccordionUser(IN p_id_oper INT, IN p_id_opc INT, IN p_orden INT, IN p_activar TINYINT)
BEGIN
  IF p_activar = 1 THEN
    INSERT INTO AccordionUser (id_oper, id_opc, orden) VALUES (p_id_oper, p_id_opc, p_orden)
      ON DUPLICATE KEY UPDATE orden = p_orden;
  ELSE
    DELETE FROM AccordionUser WHERE id_oper = p_id_oper AND id_opc = p_id_opc;
  END IF;
END$$

CREATE PROCEDURE WMAN_ConfiguracionUsuario_GetInfo(IN p_id_oper INT)
BEGIN
  SELECT p_id_oper AS IdOperador, IFNULL(c.impresora, '') AS impresora, IFNULL(c.impresora_cheq, '') AS impresora_cheq,
         IFNULL(c.impresora_fact, '') AS impresora_fact, IFNULL(c.impresora_rec, '') AS impresora_rec
  FROM (SELECT 1) x LEFT JOIN WMAN_ConfiguracionUsuario c ON c.IdOperador = p_id_oper;
END$$

CREATE PROCEDURE WMAN_ConfiguracionUsuario_PutInfo(IN p_id_oper INT, IN p_imp VARCHAR(500), IN p_cheq VARCHAR(500), IN p_fact VARCHAR(500), IN p_rec VARCHAR(500))
BEGIN
  INSERT INTO WMAN_ConfiguracionUsuario (IdOperador, impresora, impresora_cheq, impresora_fact, impresora_rec)
    VALUES (p_id_oper, IFNULL(p_imp, ''), IFNULL(p_cheq, ''), IFNULL(p_fact, ''), IFNULL(p_rec, ''))
    ON DUPLICATE KEY UPDATE impresora = IFNULL(p_imp, ''), impresora_cheq = IFNULL(p_cheq, ''),
      impresora_fact = IFNULL(p_fact, ''), impresora_rec = IFNULL(p_rec, '');
  SELECT p_id_oper AS Id;
END$$

-- Terminals (activa = 0: deleted)
CREATE PROCEDURE WMAN_Terminales_GetInfo(IN p_id INT, IN p_eliminado TINYINT)
BEGIN
  SELECT id_terminal, nombre, activa FROM Terminales
  WHERE (p_id = 0 OR id_terminal = p_id) AND (activa = 1 OR p_eliminado = 1) ORDER BY nombre;
END$$

CREATE PROCEDURE WMAN_Terminales_RepInfo(IN p_eliminado TINYINT)
BEGIN
  SELECT id_terminal, nombre, activa FROM Terminales WHERE activa = 1 OR p_eliminado = 1 ORDER BY nombre;
END$$

CREATE PROCEDURE WMAN_Terminales_PutInfo(IN p_id INT, IN p_nombre VARCHAR(100), IN p_activa TINYINT)
BEGIN
  IF p_id = 0 THEN
    INSERT INTO Terminales (nombre, activa) VALUES (p_nombre, p_activa);
    SET p_id = LAST_INSERT_ID();
  ELSEIF p_activa = 0 THEN
    UPDATE Terminales SET activa = 0 WHERE id_terminal = p_id;
  ELSE
    UPDATE Terminales SET nombre = p_nombre, activa = 1 WHERE id_terminal = p_id;
  END IF;
  SELECT p_id AS Id;
END$$

-- Entities (activo = 0: deleted)
CREATE PROCEDURE WMAN_Entidades_GetInfo(IN p_id INT, IN p_eliminado TINYINT)
BEGIN
  SELECT id_juego, descripcion, activo, log_sheet, front_principal FROM Juegos_Datos
  WHERE (p_id = 0 OR id_juego = p_id) AND (activo = 1 OR p_eliminado = 1) ORDER BY descripcion;
END$$

CREATE PROCEDURE WMAN_Entidades_RepInfo(IN p_eliminado TINYINT)
BEGIN
  SELECT id_juego, descripcion, activo, log_sheet, front_principal FROM Juegos_Datos
  WHERE activo = 1 OR p_eliminado = 1 ORDER BY descripcion;
END$$

CREATE PROCEDURE WMAN_Entidades_PutInfo(IN p_id INT, IN p_descripcion VARCHAR(50), IN p_activo TINYINT, IN p_log_sheet TINYINT, IN p_front INT)
BEGIN
  IF p_id = 0 THEN
    INSERT INTO Juegos_Datos (descripcion, activo, log_sheet, front_principal) VALUES (p_descripcion, p_activo, p_log_sheet, p_front);
    SET p_id = LAST_INSERT_ID();
  ELSEIF p_activo = 0 THEN
    UPDATE Juegos_Datos SET activo = 0 WHERE id_juego = p_id;
  ELSE
    UPDATE Juegos_Datos SET descripcion = p_descripcion, activo = 1, log_sheet = p_log_sheet, front_principal = p_front WHERE id_juego = p_id;
  END IF;
  SELECT p_id AS Id;
END$$

-- Front (hotel, module 1) databases
CREATE PROCEDURE WMAN_Ent_DatosFront_GetCombo()
BEGIN
  SELECT d.id_datos, d.descripcion, j.descripcion AS des_juego
  FROM Datos d INNER JOIN Juegos_Datos j ON j.id_juego = d.id_juego
  WHERE d.eliminado = 0 AND d.id_modulo = 1 ORDER BY d.descripcion;
END$$

-- Databases of an entity (0: all); password (8th column) as stored, Access decodes it
CREATE PROCEDURE WMAN_Datos_GetInfo(IN p_id_juego INT)
BEGIN
  SELECT id_datos, id_juego, id_modulo, base_datos, descripcion, origen_datos, login, password, servidor,
         backup_antes, backup_desp, linked_server, eliminado
  FROM Datos WHERE eliminado = 0 AND (p_id_juego = 0 OR id_juego = p_id_juego) ORDER BY base_datos;
END$$

CREATE PROCEDURE WMAN_Datos_RepInfo(IN p_eliminado TINYINT)
BEGIN
  SELECT id_datos, id_juego, id_modulo, base_datos, descripcion, origen_datos, servidor, linked_server, eliminado
  FROM Datos WHERE eliminado = 0 OR p_eliminado = 1 ORDER BY base_datos;
END$$

CREATE PROCEDURE WMAN_Datos_PutInfo(IN p_id INT, IN p_id_juego INT, IN p_id_modulo INT, IN p_base_datos VARCHAR(30), IN p_descripcion VARCHAR(32),
  IN p_origen VARCHAR(30), IN p_login VARCHAR(40), IN p_password VARCHAR(15), IN p_servidor VARCHAR(40), IN p_antes VARCHAR(40),
  IN p_desp VARCHAR(40), IN p_linked VARCHAR(100), IN p_eliminado INT)
BEGIN
  IF p_id = 0 THEN
    INSERT INTO Datos (id_juego, id_modulo, base_datos, descripcion, origen_datos, login, password, servidor, backup_antes, backup_desp, linked_server, eliminado)
      VALUES (p_id_juego, p_id_modulo, p_base_datos, p_descripcion, IFNULL(p_origen, ''), p_login, p_password, p_servidor,
              IFNULL(p_antes, ''), IFNULL(p_desp, ''), IFNULL(p_linked, ''), 0);
    SET p_id = LAST_INSERT_ID();
  ELSEIF p_eliminado = 1 THEN
    UPDATE Datos SET eliminado = 1 WHERE id_datos = p_id;
  ELSE
    UPDATE Datos SET id_juego = p_id_juego, id_modulo = p_id_modulo, base_datos = p_base_datos, descripcion = p_descripcion,
      origen_datos = IFNULL(p_origen, ''), login = p_login, password = p_password, servidor = p_servidor, backup_antes = IFNULL(p_antes, ''),
      backup_desp = IFNULL(p_desp, ''), linked_server = IFNULL(p_linked, '') WHERE id_datos = p_id;
  END IF;
  SELECT p_id AS Id;
END$$

-- Modules (activo = 1: deleted, as the code uses it)
CREATE PROCEDURE WMAN_Modulos_GetInfo(IN p_id INT, IN p_eliminado TINYINT)
BEGIN
  SELECT id_modulo, desc_modulo, conexion, base_datos, activo FROM Modulo
  WHERE (p_id = 0 OR id_modulo = p_id) AND (activo = 0 OR p_eliminado = 1) ORDER BY id_modulo;
END$$

CREATE PROCEDURE WMAN_Modulos_RepInfo()
BEGIN
  SELECT m.id_modulo, m.desc_modulo, a.id_app, a.desc_app, o.id_opc, o.desc_opc
  FROM Modulo m LEFT JOIN Aplicaciones a ON a.id_modulo = m.id_modulo LEFT JOIN Opciones o ON o.id_app = a.id_app
  WHERE m.activo = 0 ORDER BY m.id_modulo, a.id_app, o.id_opc;
END$$

CREATE PROCEDURE WMAN_Modulos_PutInfo(IN p_id INT, IN p_desc VARCHAR(50), IN p_conexion VARCHAR(20), IN p_base_datos VARCHAR(20), IN p_activo TINYINT)
BEGIN
  IF p_id = 0 THEN
    INSERT INTO Modulo (desc_modulo, conexion, base_datos, activo) VALUES (p_desc, IFNULL(p_conexion, ''), IFNULL(p_base_datos, ''), p_activo);
    SET p_id = LAST_INSERT_ID();
  ELSE
    UPDATE Modulo SET desc_modulo = p_desc, conexion = IFNULL(p_conexion, ''), base_datos = IFNULL(p_base_datos, ''), activo = p_activo WHERE id_modulo = p_id;
  END IF;
  SELECT p_id AS Id;
END$$

CREATE PROCEDURE WMAN_Modulos_GetCombo()
BEGIN
  SELECT id_modulo, desc_modulo FROM Modulo WHERE activo = 0 ORDER BY desc_modulo;
END$$

-- Applications and options
CREATE PROCEDURE WMAN_Aplicaciones_GetInfo(IN p_id INT)
BEGIN
  SELECT id_app, id_modulo, desc_app FROM Aplicaciones WHERE p_id = 0 OR id_app = p_id ORDER BY id_app;
END$$

CREATE PROCEDURE WMAN_Aplicaciones_PutInfo(IN p_id INT, IN p_id_modulo INT, IN p_desc VARCHAR(80))
BEGIN
  IF p_id = 0 THEN
    INSERT INTO Aplicaciones (id_modulo, desc_app) VALUES (p_id_modulo, p_desc);
    SET p_id = LAST_INSERT_ID();
  ELSE
    UPDATE Aplicaciones SET id_modulo = p_id_modulo, desc_app = p_desc WHERE id_app = p_id;
  END IF;
  SELECT p_id AS Id;
END$$

CREATE PROCEDURE WMAN_Aplicaciones_GetCombo(IN p_id_modulo INT)
BEGIN
  SELECT id_app, desc_app FROM Aplicaciones WHERE id_modulo = p_id_modulo ORDER BY desc_app;
END$$

CREATE PROCEDURE WMAN_Opciones_GetInfo(IN p_id INT)
BEGIN
  SELECT id_opc, id_app, desc_opc, va_log_sheet, id_parent, historico FROM Opciones WHERE p_id = 0 OR id_opc = p_id ORDER BY id_opc;
END$$

-- Option ids are permission codes, not generated: a new option takes the next code
CREATE PROCEDURE WMAN_Opciones_PutInfo(IN p_id INT, IN p_id_app INT, IN p_desc VARCHAR(100), IN p_log TINYINT, IN p_parent INT, IN p_historico TINYINT)
BEGIN
  IF p_id = 0 THEN
    SELECT IFNULL(MAX(id_opc), 0) + 1 INTO p_id FROM Opciones;
    INSERT INTO Opciones (id_opc, id_app, desc_opc, va_log_sheet, id_parent, historico) VALUES (p_id, p_id_app, p_desc, p_log, p_parent, p_historico);
  ELSE
    UPDATE Opciones SET id_app = p_id_app, desc_opc = p_desc, va_log_sheet = p_log, id_parent = p_parent, historico = p_historico WHERE id_opc = p_id;
  END IF;
  SELECT p_id AS Id;
END$$

CREATE PROCEDURE WMAN_Opciones_GetCombo(IN p_id_app INT)
BEGIN
  SELECT id_opc, desc_opc FROM Opciones WHERE id_app = p_id_app ORDER BY desc_opc;
END$$

-- Who holds an option: operators by their own permission or their template's
CREATE PROCEDURE WMAN_AccesoOpcion_GetInfo(IN p_id_opc INT)
BEGIN
  SELECT u.id_oper, u.nombre, u.descripcion, IF(p.id_oper IS NULL, t.nombre, '') AS plantilla
  FROM Usuario u LEFT JOIN Oper_Opciones p ON p.id_oper = u.id_oper AND p.id_opc = p_id_opc
    LEFT JOIN Tip_Operador t ON t.id_tip_oper = u.id_tip_oper
  WHERE u.eliminado = 0 AND (p.id_oper IS NOT NULL OR EXISTS (SELECT * FROM Tip_Oper_Opciones x WHERE x.id_tip_oper = u.id_tip_oper AND x.id_opc = p_id_opc))
  ORDER BY u.nombre;
END$$

-- Columns 3, 4, 5 (module, application, option) are the report's heading (Informe r=115); 0: every option.
-- An option nobody holds still has its row (no operator)
CREATE PROCEDURE WMAN_AccesoOpcion_RepInfo(IN p_id_opc INT)
BEGIN
  SELECT u.id_oper, u.nombre, u.descripcion, m.desc_modulo, a.desc_app, o.desc_opc
  FROM Opciones o INNER JOIN Aplicaciones a ON a.id_app = o.id_app INNER JOIN Modulo m ON m.id_modulo = a.id_modulo
    LEFT JOIN Usuario u ON u.eliminado = 0 AND (EXISTS (SELECT * FROM Oper_Opciones p WHERE p.id_oper = u.id_oper AND p.id_opc = o.id_opc)
      OR EXISTS (SELECT * FROM Tip_Oper_Opciones x WHERE x.id_tip_oper = u.id_tip_oper AND x.id_opc = o.id_opc))
  WHERE p_id_opc = 0 OR o.id_opc = p_id_opc ORDER BY o.id_opc, u.nombre;
END$$

-- Operators: p_todos also lists deleted ones; the other flags sort (active, password date, expiry) descending
CREATE PROCEDURE WMAM_Operador_GetInfo(IN p_id INT, IN p_todos TINYINT, IN p_activo TINYINT, IN p_clave TINYINT, IN p_vence TINYINT, IN p_pagina VARCHAR(20))
BEGIN
  SELECT id_oper, nombre, descripcion, password, fecha_creac, fecha_clave, dias_clave, activo, cambio_clave, Fecha_acceso,
         layout, admin, layout_acc, layout_pos, layout_inv, layout_fa, layout_pr, clave_tarj, eliminado
  FROM Usuario WHERE (p_id = 0 OR id_oper = p_id) AND (eliminado = 0 OR p_todos = 1)
  ORDER BY IF(p_activo = 1, activo, 0) DESC, IF(p_clave = 1, fecha_clave, NULL) DESC,
           IF(p_vence = 1, DATE_ADD(fecha_clave, INTERVAL dias_clave DAY), NULL) DESC, nombre;
END$$

-- Report of operators: p_usuario filters by activo = p_rusuario, p_clave by expired password = p_rclave
CREATE PROCEDURE WMAM_Operador_RepInfo(IN p_usuario TINYINT, IN p_clave TINYINT, IN p_rusuario TINYINT, IN p_rclave TINYINT)
BEGIN
  SELECT id_oper, nombre, descripcion, fecha_creac, fecha_clave, dias_clave, activo, cambio_clave, Fecha_acceso, admin
  FROM Usuario
  WHERE eliminado = 0 AND (p_usuario = 0 OR activo = (p_rusuario = 0))
    AND (p_clave = 0 OR (dias_clave > 0 AND DATE_ADD(fecha_clave, INTERVAL dias_clave DAY) < NOW()) = p_rclave)
  ORDER BY nombre;
END$$

CREATE PROCEDURE WMAM_Operador_PutInfo(IN p_id INT, IN p_nombre VARCHAR(50), IN p_descripcion VARCHAR(50), IN p_password VARCHAR(30),
  IN p_fecha_creac DATETIME, IN p_fecha_clave DATETIME, IN p_dias_clave INT, IN p_activo TINYINT, IN p_cambio_clave TINYINT, IN p_layout TEXT,
  IN p_admin TINYINT, IN p_layout_acc TEXT, IN p_layout_pos TEXT, IN p_layout_inv TEXT, IN p_layout_fa TEXT, IN p_layout_pr TEXT,
  IN p_clave_tarj VARCHAR(50), IN p_eliminado INT)
BEGIN
  IF p_id = 0 THEN
    INSERT INTO Usuario (nombre, descripcion, password, fecha_creac, fecha_clave, dias_clave, activo, cambio_clave, Fecha_acceso, layout, admin,
                         layout_acc, layout_pos, layout_inv, layout_fa, layout_pr, clave_tarj, eliminado)
      VALUES (p_nombre, IFNULL(p_descripcion, ''), IFNULL(p_password, ''), p_fecha_creac, p_fecha_clave, p_dias_clave, p_activo, p_cambio_clave, NOW(),
              p_layout, p_admin, p_layout_acc, p_layout_pos, p_layout_inv, p_layout_fa, p_layout_pr, IFNULL(p_clave_tarj, ''), 0);
    SET p_id = LAST_INSERT_ID();
  ELSEIF p_eliminado = 1 THEN
    UPDATE Usuario SET eliminado = 1 WHERE id_oper = p_id;
  ELSE
    UPDATE Usuario SET nombre = p_nombre, descripcion = IFNULL(p_descripcion, ''), password = IFNULL(p_password, ''), fecha_creac = p_fecha_creac,
      fecha_clave = p_fecha_clave, dias_clave = p_dias_clave, activo = p_activo, cambio_clave = p_cambio_clave, layout = p_layout, admin = p_admin,
      layout_acc = p_layout_acc, layout_pos = p_layout_pos, layout_inv = p_layout_inv, layout_fa = p_layout_fa, layout_pr = p_layout_pr,
      clave_tarj = IFNULL(p_clave_tarj, '') WHERE id_oper = p_id;
  END IF;
  SELECT p_id AS Id;
END$$

CREATE PROCEDURE WMAN_Usuarios_GetCombo()
BEGIN
  SELECT id_oper, nombre, descripcion FROM Usuario WHERE eliminado = 0 ORDER BY nombre;
END$$

-- Gives the operator a template (its permissions then apply to the operator)
CREATE PROCEDURE WMAN_PlanillaUsuarioBtn_PutInfo(IN p_id_oper INT, IN p_id_plant VARCHAR(30))
BEGIN
  UPDATE Usuario SET id_tip_oper = p_id_plant WHERE id_oper = p_id_oper;
  SELECT p_id_oper AS Id;
END$$

-- Operator permissions on databases: every database with Permiso 1/0; PutInfo's 0 ([Todos]) gives or
-- takes back every database
CREATE PROCEDURE WMAN_PermisosDatos_GetInfo(IN p_id_oper INT)
BEGIN
  SELECT d.id_datos, d.base_datos, d.descripcion, j.descripcion AS entidad, d.servidor,
         EXISTS (SELECT * FROM Oper_Datos p WHERE p.id_oper = p_id_oper AND p.id_datos = d.id_datos) AS Permiso
  FROM Datos d LEFT JOIN Juegos_Datos j ON j.id_juego = d.id_juego WHERE d.eliminado = 0 ORDER BY d.base_datos;
END$$

CREATE PROCEDURE WMAN_PermisosDatos_RepInfo(IN p_id_oper INT)
BEGIN
  SELECT d.id_datos, d.base_datos, d.descripcion, j.descripcion AS entidad, d.servidor
  FROM Oper_Datos p INNER JOIN Datos d ON d.id_datos = p.id_datos LEFT JOIN Juegos_Datos j ON j.id_juego = d.id_juego
  WHERE p.id_oper = p_id_oper AND d.eliminado = 0 ORDER BY d.base_datos;
END$$

CREATE PROCEDURE WMAN_PermisosDatos_PutInfo(IN p_id_datos INT, IN p_id_oper INT, IN p_eliminado INT)
BEGIN
  IF p_eliminado = 1 THEN
    DELETE FROM Oper_Datos WHERE id_oper = p_id_oper AND (p_id_datos = 0 OR id_datos = p_id_datos);
  ELSE
    INSERT IGNORE INTO Oper_Datos (id_oper, id_datos)
    SELECT p_id_oper, id_datos FROM Datos WHERE id_datos = p_id_datos OR (p_id_datos = 0 AND eliminado = 0);
  END IF;
  SELECT p_id_datos AS Id;
END$$

-- Operator permissions on options. p_nivel (the code's "opcion") picks what p_id names:
-- 1 a module, 2 an application, otherwise an option (0, [Todos]: every option)
CREATE PROCEDURE WMAN_PermisosOpciones_GetInfo(IN p_id INT, IN p_nivel INT, IN p_id_oper INT)
BEGIN
  SELECT o.id_opc, m.desc_modulo, a.desc_app, o.desc_opc,
         EXISTS (SELECT * FROM Oper_Opciones p WHERE p.id_oper = p_id_oper AND p.id_opc = o.id_opc) AS Permiso
  FROM Opciones o INNER JOIN Aplicaciones a ON a.id_app = o.id_app INNER JOIN Modulo m ON m.id_modulo = a.id_modulo
  WHERE (p_nivel = 1 AND a.id_modulo = p_id) OR (p_nivel = 2 AND a.id_app = p_id)
     OR (p_nivel NOT IN (1, 2) AND (p_id = 0 OR o.id_opc = p_id))
  ORDER BY m.id_modulo, a.id_app, o.id_opc;
END$$

CREATE PROCEDURE WMAN_PermisosOpciones_RepInfo(IN p_id_oper INT)
BEGIN
  SELECT o.id_opc, m.desc_modulo, a.desc_app, o.desc_opc
  FROM Oper_Opciones p INNER JOIN Opciones o ON o.id_opc = p.id_opc INNER JOIN Aplicaciones a ON a.id_app = o.id_app
    INNER JOIN Modulo m ON m.id_modulo = a.id_modulo
  WHERE p.id_oper = p_id_oper ORDER BY m.id_modulo, a.id_app, o.id_opc;
END$$

CREATE PROCEDURE WMAN_PermisosOpciones_PutInfo(IN p_id INT, IN p_nivel INT, IN p_id_oper INT, IN p_eliminado INT)
BEGIN
  IF p_eliminado = 1 THEN
    DELETE p FROM Oper_Opciones p INNER JOIN Opciones o ON o.id_opc = p.id_opc INNER JOIN Aplicaciones a ON a.id_app = o.id_app
    WHERE p.id_oper = p_id_oper AND ((p_nivel = 1 AND a.id_modulo = p_id) OR (p_nivel = 2 AND a.id_app = p_id) OR (p_nivel NOT IN (1, 2) AND (p_id = 0 OR o.id_opc = p_id)));
  ELSE
    INSERT IGNORE INTO Oper_Opciones (id_oper, id_opc)
    SELECT p_id_oper, o.id_opc FROM Opciones o INNER JOIN Aplicaciones a ON a.id_app = o.id_app
    WHERE (p_nivel = 1 AND a.id_modulo = p_id) OR (p_nivel = 2 AND a.id_app = p_id) OR (p_nivel NOT IN (1, 2) AND (p_id = 0 OR o.id_opc = p_id));
  END IF;
  SELECT p_id AS Id;
END$$

-- Templates
CREATE PROCEDURE WMAN_Plantillas_GetInfo(IN p_id INT, IN p_eliminado TINYINT)
BEGIN
  SELECT id_tip_oper, nombre, descripcion, eliminado FROM Tip_Operador
  WHERE (p_id = 0 OR id_tip_oper = p_id) AND (eliminado = 0 OR p_eliminado = 1) ORDER BY nombre;
END$$

CREATE PROCEDURE WMAN_Plantillas_RepInfo(IN p_eliminado TINYINT)
BEGIN
  SELECT id_tip_oper, nombre, descripcion, eliminado FROM Tip_Operador WHERE eliminado = 0 OR p_eliminado = 1 ORDER BY nombre;
END$$

CREATE PROCEDURE WMAN_Plantillas_PutInfo(IN p_id INT, IN p_nombre VARCHAR(15), IN p_descripcion VARCHAR(50), IN p_eliminado INT)
BEGIN
  IF p_id = 0 THEN
    INSERT INTO Tip_Operador (nombre, descripcion, eliminado) VALUES (p_nombre, IFNULL(p_descripcion, ''), 0);
    SET p_id = LAST_INSERT_ID();
  ELSEIF p_eliminado = 1 THEN
    UPDATE Tip_Operador SET eliminado = 1 WHERE id_tip_oper = p_id;
  ELSE
    UPDATE Tip_Operador SET nombre = p_nombre, descripcion = IFNULL(p_descripcion, '') WHERE id_tip_oper = p_id;
  END IF;
  SELECT p_id AS Id;
END$$

CREATE PROCEDURE WMAN_Plantillas_GetCombo()
BEGIN
  SELECT id_tip_oper, nombre, descripcion FROM Tip_Operador WHERE eliminado = 0 ORDER BY nombre;
END$$

-- Template permissions (same forms as the operator's; p_id_tip is the template)
CREATE PROCEDURE WMAN_PermisosDatosPlanilla_GetInfo(IN p_id_tip INT)
BEGIN
  SELECT d.id_datos, d.base_datos, d.descripcion, j.descripcion AS entidad, d.servidor,
         EXISTS (SELECT * FROM Tip_Oper_Datos p WHERE p.id_tip_oper = p_id_tip AND p.id_datos = d.id_datos) AS Permiso
  FROM Datos d LEFT JOIN Juegos_Datos j ON j.id_juego = d.id_juego WHERE d.eliminado = 0 ORDER BY d.base_datos;
END$$

CREATE PROCEDURE WMAN_PermisosDatosPlanilla_RepInfo(IN p_id_tip INT)
BEGIN
  SELECT d.id_datos, d.base_datos, d.descripcion, j.descripcion AS entidad, d.servidor
  FROM Tip_Oper_Datos p INNER JOIN Datos d ON d.id_datos = p.id_datos LEFT JOIN Juegos_Datos j ON j.id_juego = d.id_juego
  WHERE p.id_tip_oper = p_id_tip AND d.eliminado = 0 ORDER BY d.base_datos;
END$$

CREATE PROCEDURE WMAN_PermisosDatosPlanilla_PutInfo(IN p_id_datos INT, IN p_id_tip INT, IN p_eliminado INT)
BEGIN
  IF p_eliminado = 1 THEN
    DELETE FROM Tip_Oper_Datos WHERE id_tip_oper = p_id_tip AND (p_id_datos = 0 OR id_datos = p_id_datos);
  ELSE
    INSERT IGNORE INTO Tip_Oper_Datos (id_tip_oper, id_datos)
    SELECT p_id_tip, id_datos FROM Datos WHERE id_datos = p_id_datos OR (p_id_datos = 0 AND eliminado = 0);
  END IF;
  SELECT p_id_datos AS Id;
END$$

CREATE PROCEDURE WMAN_PermisosOpcionesPlanilla_GetInfo(IN p_id INT, IN p_nivel INT, IN p_id_tip INT)
BEGIN
  SELECT o.id_opc, m.desc_modulo, a.desc_app, o.desc_opc,
         EXISTS (SELECT * FROM Tip_Oper_Opciones p WHERE p.id_tip_oper = p_id_tip AND p.id_opc = o.id_opc) AS Permiso
  FROM Opciones o INNER JOIN Aplicaciones a ON a.id_app = o.id_app INNER JOIN Modulo m ON m.id_modulo = a.id_modulo
  WHERE (p_nivel = 1 AND a.id_modulo = p_id) OR (p_nivel = 2 AND a.id_app = p_id)
     OR (p_nivel NOT IN (1, 2) AND (p_id = 0 OR o.id_opc = p_id))
  ORDER BY m.id_modulo, a.id_app, o.id_opc;
END$$

CREATE PROCEDURE WMAN_PermisosOpcionesPlanilla_RepInfo(IN p_id_tip INT)
BEGIN
  SELECT o.id_opc, m.desc_modulo, a.desc_app, o.desc_opc
  FROM Tip_Oper_Opciones p INNER JOIN Opciones o ON o.id_opc = p.id_opc INNER JOIN Aplicaciones a ON a.id_app = o.id_app
    INNER JOIN Modulo m ON m.id_modulo = a.id_modulo
  WHERE p.id_tip_oper = p_id_tip ORDER BY m.id_modulo, a.id_app, o.id_opc;
END$$

CREATE PROCEDURE WMAN_PermisosOpcionesPlanilla_PutInfo(IN p_id INT, IN p_nivel INT, IN p_id_tip INT, IN p_eliminado INT)
BEGIN
  IF p_eliminado = 1 THEN
    DELETE p FROM Tip_Oper_Opciones p INNER JOIN Opciones o ON o.id_opc = p.id_opc INNER JOIN Aplicaciones a ON a.id_app = o.id_app
    WHERE p.id_tip_oper = p_id_tip AND ((p_nivel = 1 AND a.id_modulo = p_id) OR (p_nivel = 2 AND a.id_app = p_id) OR (p_nivel NOT IN (1, 2) AND (p_id = 0 OR o.id_opc = p_id)));
  ELSE
    INSERT IGNORE INTO Tip_Oper_Opciones (id_tip_oper, id_opc)
    SELECT p_id_tip, o.id_opc FROM Opciones o INNER JOIN Aplicaciones a ON a.id_app = o.id_app
    WHERE (p_nivel = 1 AND a.id_modulo = p_id) OR (p_nivel = 2 AND a.id_app = p_id) OR (p_nivel NOT IN (1, 2) AND (p_id = 0 OR o.id_opc = p_id));
  END IF;
  SELECT p_id AS Id;
END$$

-- Security log report (External.GetBitacora, Informe r=1000): set 1 the filter (LblGENAll where
-- not filtered), set 2 the matching Log_Sheet rows. p_fin is exclusive.
CREATE PROCEDURE WMAN_Bitacora_RepInfo(IN p_id_oper INT, IN p_ini DATETIME, IN p_fin DATETIME, IN p_id_modulo INT, IN p_id_app INT,
  IN p_id_datos INT, IN p_id_opc INT, IN p_filtro VARCHAR(100))
BEGIN
  SELECT IFNULL((SELECT nombre FROM Usuario WHERE id_oper = p_id_oper), 'LblGENAll') AS usuario,
         IFNULL((SELECT desc_modulo FROM Modulo WHERE id_modulo = p_id_modulo), 'LblGENAll') AS modulo,
         IFNULL((SELECT desc_app FROM Aplicaciones WHERE id_app = p_id_app), 'LblGENAll') AS aplicacion,
         IFNULL((SELECT base_datos FROM Datos WHERE id_datos = p_id_datos), 'LblGENAll') AS datos,
         IFNULL((SELECT desc_opc FROM Opciones WHERE id_opc = p_id_opc), 'LblGENAll') AS opcion,
         p_filtro AS filtro;
  SELECT l.id_log_sheet, l.Marca, u.nombre AS usuario, m.desc_modulo, a.desc_app, d.base_datos, o.desc_opc, l.observaciones
  FROM Log_Sheet l LEFT JOIN Usuario u ON u.id_oper = l.id_oper LEFT JOIN Opciones o ON o.id_opc = l.id_opc
    LEFT JOIN Aplicaciones a ON a.id_app = o.id_app LEFT JOIN Modulo m ON m.id_modulo = a.id_modulo LEFT JOIN Datos d ON d.id_datos = l.id_datos
  WHERE l.Marca >= p_ini AND l.Marca < p_fin AND (p_id_oper = 0 OR l.id_oper = p_id_oper) AND (p_id_modulo = 0 OR a.id_modulo = p_id_modulo)
    AND (p_id_app = 0 OR o.id_app = p_id_app) AND (p_id_datos = 0 OR l.id_datos = p_id_datos) AND (p_id_opc = 0 OR l.id_opc = p_id_opc)
    AND (p_filtro = '' OR l.observaciones LIKE CONCAT('%', p_filtro, '%'))
  ORDER BY l.Marca, l.id_log_sheet;
END$$

DELIMITER ;

-- Seed rows: the fewest a new installation needs.
INSERT INTO SECUWCON (IdConfiguracion, NombreEmpresa, ImpuestoVentas, tiempo_sesion) VALUES (1, 'CyteLin', 15, 60);
INSERT INTO WebConfig (IdConfigWeb, Captcha) VALUES (94, 0);
INSERT INTO HOTETABL (fecha_hotelera) VALUES (CURDATE());
INSERT INTO Terminales (id_terminal, nombre, activa) VALUES (1, '127.0.0.1', 1);
INSERT INTO Juegos_Datos (id_juego, descripcion, activo, log_sheet, front_principal) VALUES (1, 'CyteLin', 1, 1, 0);

-- Module ids of the systems a database may belong to (Access: 1 PMS, 2 accounting, 3 hotel,
-- 4 inventory, 8 POS) and 100 this console.
INSERT INTO Modulo (id_modulo, desc_modulo) VALUES
  (1, 'PMS'), (2, 'Contabilidad'), (3, 'Hotelero'), (4, 'Inventario'), (8, 'POS'), (100, 'CyteLin');

-- The management database itself: the one this file is loaded into (named as mariadb-start.sh
-- spells it in @base_datos), on this server's port; password 'cytelin' stored as PassED('cytelin') = 'plgryva'
INSERT INTO Datos (id_datos, id_juego, id_modulo, base_datos, descripcion, origen_datos, login, password, servidor)
  VALUES (1, 1, 100, COALESCE(@base_datos, DATABASE()), 'Administracion', COALESCE(@base_datos, DATABASE()), 'cytelin', 'plgryva',
          CONCAT('127.0.0.1,', @@port));

INSERT INTO Aplicaciones (id_app, id_modulo, desc_app, icono) VALUES
  (10, 100, 'Catalogos', 'folder.png'), (11, 100, 'Seguridad', 'lock.png'),
  (12, 100, 'Configuracion', 'cog.png'), (13, 100, 'Informes', 'report.png');

-- Options: id_opc is the permission code the code checks
INSERT INTO Opciones (id_opc, id_app, desc_opc, direccion, orden) VALUES
  (940001, 10, 'Empresas', 'Empresas.aspx', 1),
  (940003, 10, 'Entidades', 'Entidades.aspx', 2),
  (100601, 10, 'Bases de Datos', 'Entidades.aspx', 3),
  (980001, 10, 'Monedas', 'Monedas.aspx', 4),
  (940008, 10, 'Terminales', 'Terminales.aspx', 5),
  (981001, 10, 'Servidores y Servicios', 'ServidoresServicios.aspx', 6),
  (940009, 10, 'Enlaces', 'Enlaces.aspx', 7),
  (940012, 10, 'Pantalla Compleja', 'ComplexScreenModel.aspx', 8),
  (940006, 11, 'Usuarios', 'Usuarios.aspx', 1),
  (940004, 11, 'Plantillas', 'Plantillas.aspx', 2),
  (940007, 11, 'Permisos de Usuarios', 'PermisosUsuarios.aspx', 3),
  (940005, 11, 'Permisos de Plantillas', 'PermisosPlantillas.aspx', 4),
  (940010, 11, 'Registro de Actividades', 'Log.aspx', 5),
  (940011, 11, 'Bitacora de Seguridad', 'BitacoraSeguridad.aspx', 6),
  (980007, 12, 'Configuracion', 'Configuracion.aspx', 1),
  (980008, 12, 'Configuracion de Usuario', 'ConfiguracionUsuario.aspx', 2),
  (980009, 12, 'Impresoras', 'DebugImpresoras.aspx', 3),
  (940002, 13, 'Modulos', 'Modulos.aspx', 1),
  (980002, 13, 'Nacionalidades', 'Nacionalidades.aspx', 2),
  (980003, 13, 'Impuestos', 'Impuestos.aspx', 3),
  (990120, 13, 'Entidades', 'Informe.aspx?r=120', 4),
  (990150, 13, 'Usuarios', 'Informe.aspx?r=150', 5),
  (990170, 13, 'Terminales', 'Informe.aspx?r=170', 6),
  (990200, 13, 'Monedas', 'Informe.aspx?r=200', 7);

-- Template 1 holds every option and the database
INSERT INTO Tip_Operador (id_tip_oper, nombre, descripcion) VALUES (1, 'Admin', 'Administradores');
INSERT INTO Tip_Oper_Opciones (id_tip_oper, id_opc) SELECT 1, id_opc FROM Opciones;
INSERT INTO Tip_Oper_Datos (id_tip_oper, id_datos) VALUES (1, 1);

-- Operator 1: name admin, password admin (stored as PassED('admin') = 'nqzva'), every permission
INSERT INTO Usuario (id_oper, nombre, descripcion, password, fecha_creac, fecha_clave, dias_clave, activo, cambio_clave, Fecha_acceso,
                     layout, admin, layout_acc, layout_pos, layout_inv, layout_fa, layout_pr, clave_tarj, eliminado, id_tip_oper)
  VALUES (1, 'admin', 'Administrador', 'nqzva', NOW(), NOW(), 0, 1, 0, NOW(), '', 1, '', '', '', '', '', '', 0, 1);
INSERT INTO Oper_Opciones (id_oper, id_opc) SELECT 1, id_opc FROM Opciones;
INSERT INTO Oper_Datos (id_oper, id_datos) VALUES (1, 1);
