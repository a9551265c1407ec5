#!/usr/bin/env bash
# Starts MariaDB for CyteLin with its own data folder (run/mariadb, git-ignored) on 127.0.0.1 and
# the port of settings.env, with lower_case_table_names=1 as SQL Server names ignore case.
# On a new data folder, or with --fresh, it (re)creates the management database from sql/*.sql
# and the other systems' stand-in databases from stubs/databases/*.sql. With --tests it (re)creates
# only the tests' own management database (CYTELIN_TEST_DB_NAME) from sql/*.sql.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
source "$root/settings.env"
run="$root/run"; data="$run/mariadb"; sock="$run/mariadb.sock"
mkdir -p "$run"
client() { mariadb --socket="$sock" -uroot "$@"; }
fresh=0; [ "${1:-}" = "--fresh" ] && fresh=1
# (re)creates the management database $1 from sql/*.sql
load() {
  client -e "DROP DATABASE IF EXISTS \`$1\`; CREATE DATABASE \`$1\`;"
  for f in "$root"/CyteLin.Data/sql/*.sql; do [ -e "$f" ] && client --init-command="SET @base_datos = '$1'" "$1" < "$f"; done
}
if [ ! -d "$data/mysql" ]; then
  mariadb-install-db --datadir="$data" --user=root --auth-root-authentication-method=normal >"$run/mariadb-install.log" 2>&1
  fresh=1
fi
if ! client -e "SELECT 1" >/dev/null 2>&1; then
  mariadbd --no-defaults --datadir="$data" --user=root --socket="$sock" --pid-file="$run/mariadb.pid" \
    --bind-address=127.0.0.1 --port="$CYTELIN_DB_PORT" --lower-case-table-names=1 \
    --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
    --log-error="$run/mariadb.log" >/dev/null 2>&1 &
  for _ in $(seq 60); do client -e "SELECT 1" >/dev/null 2>&1 && break; sleep 0.5; done
  client -e "SELECT 1" >/dev/null || { echo "MariaDB did not start; see run/mariadb.log" >&2; exit 1; }
fi
if [ $fresh = 1 ]; then
  client -e "CREATE USER IF NOT EXISTS '$CYTELIN_DB_USER'@'127.0.0.1' IDENTIFIED BY '$CYTELIN_DB_PASSWORD';
    CREATE USER IF NOT EXISTS '$CYTELIN_DB_USER'@'localhost' IDENTIFIED BY '$CYTELIN_DB_PASSWORD';
    GRANT ALL ON *.* TO '$CYTELIN_DB_USER'@'127.0.0.1' WITH GRANT OPTION;
    GRANT ALL ON *.* TO '$CYTELIN_DB_USER'@'localhost' WITH GRANT OPTION;"
  for f in "$root"/stubs/databases/*.sql; do [ -e "$f" ] && client < "$f"; done
  load "$CYTELIN_DB_NAME"
fi
db=$CYTELIN_DB_NAME
if [ "${1:-}" = "--tests" ]; then db=$CYTELIN_TEST_DB_NAME; load "$db"; fi
echo "MariaDB on 127.0.0.1:$CYTELIN_DB_PORT, database $db"
