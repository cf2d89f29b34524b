#!/usr/bin/env bash
# Installs (where missing) and starts MariaDB, which stands in for SQL Server here, and creates
# the program's user dorrorel/dorrorel and its default database DorroRel. Safe to run again.
set -euo pipefail

if ! dpkg -s mariadb-server >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi

if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start
fi

for i in $(seq 1 60); do
    if mariadb-admin ping >/dev/null 2>&1; then
        break
    fi
    sleep 1
done
mariadb-admin ping >/dev/null

mariadb -e "CREATE USER IF NOT EXISTS 'dorrorel'@'localhost' IDENTIFIED BY 'dorrorel'; GRANT ALL PRIVILEGES ON *.* TO 'dorrorel'@'localhost' WITH GRANT OPTION; FLUSH PRIVILEGES;"
mariadb -e "CREATE DATABASE IF NOT EXISTS DorroRel;"
