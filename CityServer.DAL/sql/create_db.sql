-- create_db.sql: creates the cityserver database and its login (MariaDB 10.11).
-- Run as root through the socket: mariadb < create_db.sql
-- Then: mariadb cityserver < schema.sql ; mariadb cityserver < seed.sql
-- Rerunnable: IF NOT EXISTS / OR REPLACE everywhere.
-- Connection string for the code (Web.config "MyContext"):
--   Server=127.0.0.1;Port=3306;Database=cityserver;Uid=cityserver;Pwd=cityserver;SslMode=None;CharSet=utf8mb4

CREATE DATABASE IF NOT EXISTS `cityserver`
  CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci;

CREATE OR REPLACE USER 'cityserver'@'localhost'
  IDENTIFIED VIA mysql_native_password USING PASSWORD('cityserver');
CREATE OR REPLACE USER 'cityserver'@'127.0.0.1'
  IDENTIFIED VIA mysql_native_password USING PASSWORD('cityserver');

GRANT ALL PRIVILEGES ON `cityserver`.* TO 'cityserver'@'localhost';
GRANT ALL PRIVILEGES ON `cityserver`.* TO 'cityserver'@'127.0.0.1';

FLUSH PRIVILEGES;
