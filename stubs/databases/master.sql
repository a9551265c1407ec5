-- Stand-in for SQL Server's master database: only its view sysdatabases (one row per database of
-- the server, column NAME), which the data part reads as MASTER..SYSDATABASES.
DROP DATABASE IF EXISTS master; CREATE DATABASE master; USE master;

CREATE VIEW sysdatabases AS SELECT SCHEMA_NAME AS name FROM information_schema.SCHEMATA;
