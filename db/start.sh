#!/usr/bin/env bash
# Installs MariaDB where it is missing, starts it on localhost:3306, lets root in with the empty password
# that DatabaseController.connectionString gives, and loads db/schema.sql, keeping what is stored.
set -e
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mariadb-admin ping --silent 2>/dev/null; then
	service mariadb start >/dev/null
fi
mariadb -e "ALTER USER root@localhost IDENTIFIED VIA unix_socket OR mysql_native_password USING PASSWORD('')"
mariadb < schema.sql
