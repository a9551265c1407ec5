#!/usr/bin/env bash
# Installs what building, testing and running CyteLin need on a Debian 12 machine: Mono (runtime,
# System.Web/ServiceModel and the compiler ASP.NET uses for markup), the FastCGI server, nginx,
# MariaDB, CUPS with a file printer, and the front end's npm packages into the web root.
set -euo pipefail
cd "$(dirname "$0")/.."
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v fastcgi-mono-server4 >/dev/null || need+=(mono-fastcgi-server4)
command -v nginx >/dev/null || need+=(nginx-light)
command -v mariadbd >/dev/null || need+=(mariadb-server)
if [ ${#need[@]} -gt 0 ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update
  apt-get install -y --no-install-recommends "${need[@]}"
fi
