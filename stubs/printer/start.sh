#!/usr/bin/env bash
# Stand-in for the report printer: a CUPS queue CytePrinter (the default printer) whose backend
# writes each job to run/printer/job-<id>.ps of the repo. Installs CUPS if missing, starts cupsd
# if not running. Run as root. stop.sh removes the queue and stops the cupsd started here.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
out="$(cd "$here/../.." && pwd)/run/printer"
need=()
command -v cupsd >/dev/null || need+=(cups)
command -v lpr >/dev/null || need+=(cups-bsd)
command -v lpadmin >/dev/null || need+=(cups-client)
if [ ${#need[@]} -gt 0 ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update
  apt-get install -y --no-install-recommends "${need[@]}"
fi
mkdir -p "$out"
install -m 0700 "$here/cytefile" /usr/lib/cups/backend/cytefile
if ! lpstat -r 2>/dev/null | grep -q "scheduler is running"; then
  mkdir -p /run/cups
  cupsd -f > "$out/cupsd.log" 2>&1 &
  echo $! > "$out/cupsd.pid"
  for _ in $(seq 50); do lpstat -r 2>/dev/null | grep -q "scheduler is running" && break; sleep 0.2; done
fi
lpadmin -p CytePrinter -E -v "cytefile:$out" -m drv:///sample.drv/generic.ppd
lpadmin -d CytePrinter
lpstat -p CytePrinter -d
