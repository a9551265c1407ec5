#!/usr/bin/env bash
# Stand-in for the report printer: removes the CytePrinter queue and stops the cupsd that start.sh started.
here="$(cd "$(dirname "$0")" && pwd)"
out="$(cd "$here/../.." && pwd)/run/printer"
lpadmin -x CytePrinter 2>/dev/null || true
if [ -f "$out/cupsd.pid" ]; then
  kill "$(cat "$out/cupsd.pid")" 2>/dev/null || true
  rm -f "$out/cupsd.pid"
fi
