#!/usr/bin/env bash
# Stops the MariaDB that mariadb-start.sh started.
root=$(cd "$(dirname "$0")/.." && pwd)
pid=$(cat "$root/run/mariadb.pid" 2>/dev/null) || exit 0
kill "$pid" 2>/dev/null
for _ in $(seq 60); do kill -0 "$pid" 2>/dev/null || exit 0; sleep 0.5; done
