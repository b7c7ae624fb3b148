#!/bin/bash
# Starts MariaDB on 127.0.0.1:3306 if it isn't running, and loads the database, its user, the
# schema and the settings rows (CityServer.DAL/sql). Rerunnable.
set -e
cd "$(dirname "$0")/.."
if ! mariadb-admin --silent ping 2>/dev/null; then
  install -d -o mysql -g mysql /run/mysqld
  (mariadbd --user=mysql --bind-address=127.0.0.1 >/tmp/mariadb.log 2>&1 &)
  for i in $(seq 1 60); do mariadb-admin --silent ping 2>/dev/null && break; sleep 1; done
fi
mariadb < CityServer.DAL/sql/create_db.sql
mariadb cityserver < CityServer.DAL/sql/schema.sql
mariadb cityserver < CityServer.DAL/sql/seed.sql
