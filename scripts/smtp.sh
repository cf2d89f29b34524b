#!/usr/bin/env bash
# Starts a local SMTP server (Debian's python3-aiosmtpd) on 127.0.0.1:2525 that prints each message it receives.
# Usage: scripts/smtp.sh LOGFILE
set -euo pipefail
log="${1:-/tmp/dorrorel-smtp.log}"
if ! python3 -c "import aiosmtpd" 2>/dev/null && ! /usr/bin/python3 -c "import aiosmtpd" 2>/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq python3-aiosmtpd >/dev/null
fi
if ! (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null; then
    nohup /usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:2525 >"$log" 2>&1 &
    for _ in $(seq 1 50); do (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null && break; sleep 0.2; done
fi
