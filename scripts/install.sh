#!/usr/bin/env bash
# Installs what building, testing and running CyteLin need on a Debian 12 machine: Mono (runtime,
# System.Web/ServiceModel and the compiler ASP.NET uses for markup), the FastCGI server, nginx,
# MariaDB, and the front end's npm packages into the web root (CUPS: stubs/printer/start.sh).
set -euo pipefail
cd "$(dirname "$0")/.."
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v fastcgi-mono-server4 >/dev/null || need+=(mono-fastcgi-server4)
command -v nginx >/dev/null || need+=(nginx-light)
command -v mariadbd >/dev/null || need+=(mariadb-server)
command -v npm >/dev/null || need+=(npm)
if [ ${#need[@]} -gt 0 ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update
  apt-get install -y --no-install-recommends "${need[@]}"
fi
# The front end (jQuery, free-jqgrid) into the web root's lib/ (git-ignored).
lib=CyteLin/src/lib
if [ ! -f "$lib/jquery.jqgrid.min.js" ]; then
  tmp=$(mktemp -d)
  npm install --prefix "$tmp" --no-audit --no-fund jquery@3 free-jqgrid@4.15.5 >/dev/null
  mkdir -p "$lib/i18n"
  cp "$tmp"/node_modules/jquery/dist/jquery.min.js "$tmp"/node_modules/free-jqgrid/dist/jquery.jqgrid.min.js \
    "$tmp"/node_modules/free-jqgrid/dist/css/ui.jqgrid.min.css "$lib/"
  cp "$tmp"/node_modules/free-jqgrid/dist/i18n/grid.locale-{es,en}.js "$lib/i18n/"
  rm -rf "$tmp"
fi
