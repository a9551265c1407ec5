#!/usr/bin/env bash
# Stops what scripts/start.sh started: nginx, the FastCGI server, the printer and MariaDB.
set -uo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
run="$root/run"
[ -f "$run/nginx.pid" ] && nginx -c "$run/nginx.conf" -p "$run" -s quit
[ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null
rm -f "$run/fastcgi.pid"
bash "$root/stubs/printer/stop.sh"
bash "$root/CyteLin.Data/mariadb-stop.sh"
