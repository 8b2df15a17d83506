#!/usr/bin/env bash
# Installs what the plug-in needs to build and run here (Mono, Xvfb, unixODBC with the MariaDB and PostgreSQL
# drivers and servers), starts both servers and creates the database, user and table that stubs/odbc.ini names.
set -e
cd "$(dirname "$0")"
apt-get update -q
DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete xvfb xauth unixodbc odbc-mariadb odbc-postgresql mariadb-server postgresql >/dev/null
service mariadb start
service postgresql start
mariadb -e "CREATE DATABASE IF NOT EXISTS dbsync; CREATE USER IF NOT EXISTS 'dbsync'@'localhost' IDENTIFIED BY 'dbsync'; GRANT ALL ON dbsync.* TO 'dbsync'@'localhost';"
mariadb dbsync < sql/mariadb.sql
su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname = 'dbsync'\"" | grep -q 1 || su postgres -c "psql -c \"CREATE ROLE dbsync LOGIN PASSWORD 'dbsync'\""
su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = 'dbsync'\"" | grep -q 1 || su postgres -c "createdb -O dbsync dbsync"
PGPASSWORD=dbsync psql -q -h localhost -U dbsync dbsync -f sql/postgres.sql
