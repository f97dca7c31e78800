#!/usr/bin/env bash
# Installs MariaDB where it is missing, starts it on localhost:3306, loads db/schema.sql, keeping what is stored,
# and gives the game's account the password that SPACEBATTLE_DB_PASSWORD holds (empty where it is unset), as
# DatabaseController.connectionString reads it.
set -e
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server >/dev/null
fi
if ! mariadb-admin ping --silent 2>/dev/null; then
	service mariadb start >/dev/null
fi
mariadb < schema.sql
mariadb -e "ALTER USER spacebattle@localhost IDENTIFIED BY '$SPACEBATTLE_DB_PASSWORD'"
