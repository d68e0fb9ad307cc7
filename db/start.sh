#!/bin/bash
# Starts the MariaDB server that stands in for the SQL Server database (127.0.0.1:3306, data in
# $LANVITRO_DB_DIR), creates the lanvitro database and user, and loads db/schema.sql.
# "db/start.sh stop" stops it again.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=${LANVITRO_DB_DIR:-/tmp/lanvitro-mariadb}
sock=$dir/mysqld.sock
if [ "$1" = stop ]; then
    [ -f "$dir/mysqld.pid" ] && kill "$(cat "$dir/mysqld.pid")" && sleep 2
    exit 0
fi
if ! mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1; then
    if [ ! -d "$dir/data/mysql" ]; then
        mkdir -p "$dir"
        mariadb-install-db --user=root --datadir="$dir/data" >/dev/null 2>&1
    fi
    mariadbd --user=root --datadir="$dir/data" --socket="$sock" --pid-file="$dir/mysqld.pid" \
        --bind-address=127.0.0.1 --port=3306 --sql-mode=MSSQL --lower-case-table-names=1 \
        --skip-log-bin >"$dir/mysqld.log" 2>&1 &
    for i in $(seq 1 60); do
        mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1 && break
        sleep 1
    done
fi
mariadb --socket="$sock" -uroot <<SQL
DROP DATABASE IF EXISTS lanvitro;
CREATE DATABASE lanvitro;
CREATE USER IF NOT EXISTS 'lanvitro'@'127.0.0.1' IDENTIFIED BY 'lanvitro';
CREATE USER IF NOT EXISTS 'lanvitro'@'localhost' IDENTIFIED BY 'lanvitro';
GRANT ALL ON lanvitro.* TO 'lanvitro'@'127.0.0.1';
GRANT ALL ON lanvitro.* TO 'lanvitro'@'localhost';
SQL
mariadb --socket="$sock" -uroot lanvitro <"$here/schema.sql"
