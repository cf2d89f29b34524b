#!/usr/bin/env bash
# Starts MariaDB, the local SMTP server and the program on http://127.0.0.1:5000.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/mariadb.sh
bash scripts/smtp.sh /tmp/dorrorel-smtp.log
echo "Mail sent by the program is printed in /tmp/dorrorel-smtp.log"
exec dotnet run --project DorroRel/DorroRel.csproj --urls http://127.0.0.1:5000
