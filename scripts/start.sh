#!/usr/bin/env bash
# Starts CyteLin: builds it if needed, starts MariaDB (loading the database on its first start),
# fastcgi-mono-server4 on the web root CyteLin/src and nginx in front of it (settings.env).
# The pid files and logs go to run/ (git-ignored). scripts/stop.sh stops them.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
cd "$root"
source settings.env
run="$root/run"; web="$root/CyteLin/src"
bash scripts/install.sh
dll="$web/bin/CyteLin.dll"
if [ ! -f "$dll" ] || [ -n "$(find . -name '*.cs*' -newer "$dll" -not -path './run/*' -not -path '*/obj/*' -not -path '*/bin/*' | head -1)" ]; then
  # Mono's web server may crash when its bin/ changes under it: stop it for the build
  [ -f "$run/fastcgi.pid" ] && kill "$(cat "$run/fastcgi.pid")" 2>/dev/null && sleep 1
  dotnet build CyteLin.slnx -nologo -v q
fi
bash CyteLin.Data/mariadb-start.sh
bash stubs/printer/start.sh
mkdir -p "$run/nginx"
export MONO_IOMAP=all
if ! [ -f "$run/fastcgi.pid" ] || ! kill -0 "$(cat "$run/fastcgi.pid")" 2>/dev/null; then
  setsid fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:"$CYTELIN_FCGI_PORT" \
    >"$run/fastcgi.log" 2>&1 </dev/null &
  echo $! >"$run/fastcgi.pid"
fi
sed -e "s|@RUN@|$run|g" -e "s|@WEB_ROOT@|$web|g" -e "s|@WEB_PORT@|$CYTELIN_WEB_PORT|g" \
  -e "s|@FCGI_PORT@|$CYTELIN_FCGI_PORT|g" CyteLin/nginx.conf >"$run/nginx.conf"
if [ -f "$run/nginx.pid" ] && kill -0 "$(cat "$run/nginx.pid")" 2>/dev/null; then
  nginx -c "$run/nginx.conf" -p "$run" -s reload
else
  nginx -c "$run/nginx.conf" -p "$run"
fi
echo "CyteLin on http://127.0.0.1:$CYTELIN_WEB_PORT/Login.aspx"
