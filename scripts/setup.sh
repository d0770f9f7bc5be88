#!/usr/bin/env bash
# Installs and starts the local services that the programs and tests need: MariaDB (database zalveria, user
# zalveria), Redis on localhost:6379, and the SQL Server Compact stand-in's SQLite file.
# Safe to run again.
set -e
cd "$(dirname "$0")/.."

if ! command -v mariadbd >/dev/null || ! command -v redis-server >/dev/null || ! command -v sqlite3 >/dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server redis-server sqlite3
fi

if ! mysqladmin ping --silent 2>/dev/null; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql >/dev/null
    setsid mysqld_safe --user=mysql --bind-address=127.0.0.1 </dev/null >/dev/null 2>&1 &
    for i in $(seq 1 60); do mysqladmin ping --silent 2>/dev/null && break; sleep 1; done
fi
mysqladmin ping

if ! redis-cli -h 127.0.0.1 ping >/dev/null 2>&1; then
    redis-server --bind 127.0.0.1 --port 6379 --daemonize yes >/dev/null 2>&1
    for i in $(seq 1 30); do redis-cli -h 127.0.0.1 ping >/dev/null 2>&1 && break; sleep 1; done
fi
redis-cli -h 127.0.0.1 ping

mysql -uroot <<'SQL'
CREATE DATABASE IF NOT EXISTS zalveria DEFAULT CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'zalveria'@'localhost' IDENTIFIED BY 'zalveria';
CREATE USER IF NOT EXISTS 'zalveria'@'127.0.0.1' IDENTIFIED BY 'zalveria';
GRANT ALL ON zalveria.* TO 'zalveria'@'localhost';
GRANT ALL ON zalveria.* TO 'zalveria'@'127.0.0.1';
FLUSH PRIVILEGES;
SQL
mysql -uroot zalveria < src/ZalveRia.Data/sql/ZalveRia.mysql.sql

mkdir -p /var/lib/zalveria
sqlite3 /var/lib/zalveria/ZalveRia.sdf < stubs/SqlServerCe/ZalveRia.sql
echo "services ready"
