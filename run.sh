#!/usr/bin/env bash
# Prepares PostgreSQL and the stand-ins in stubs/, builds, then tests or starts the program.
#   bash run.sh test    runs the tests
#   bash run.sh start   serves the program on http://127.0.0.1:5000 (Swagger UI at /swagger)
set -euo pipefail
cd "$(dirname "$0")"
calisma=$PWD/.calisma
mkdir -p "$calisma"

# PostgreSQL 15: installed only where it is missing; the role and database that
# src/appsettings.json names; the schema, loaded again each time (it keeps the data).
if ! command -v pg_ctlcluster >/dev/null || [ ! -d /etc/postgresql/15/main ]; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql-15
fi
pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
yonetici() { (cd / && runuser -u postgres -- psql -qtAc "$1"); }
[ "$(yonetici "SELECT 1 FROM pg_roles WHERE rolname = 'backend'")" = 1 ] ||
  yonetici "CREATE ROLE backend LOGIN PASSWORD 'backend'"
[ "$(yonetici "SELECT 1 FROM pg_database WHERE datname = 'backend'")" = 1 ] ||
  yonetici "CREATE DATABASE backend OWNER backend"
PGPASSWORD=backend PGOPTIONS='-c client_min_messages=warning' \
  psql -h 127.0.0.1 -U backend -d backend -v ON_ERROR_STOP=1 -q -f src/schema.sql

# The stand-ins, started anew: Google's token and FCM servers on 5011, the centre on 5010.
pkill -f 'stubs/(google|merkez)_stub.py' || true
[ -f "$calisma/merkez-kullanicilar.json" ] || echo '[]' > "$calisma/merkez-kullanicilar.json"
rm -rf "$calisma/google"
setsid python3 stubs/google_stub.py "$calisma/google" 5011 </dev/null >"$calisma/google.log" 2>&1 &
setsid python3 stubs/merkez_stub.py "$calisma/merkez-kullanicilar.json" 5010 </dev/null >"$calisma/merkez.log" 2>&1 &
for port in 5010 5011; do
  for _ in $(seq 100); do (: </dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
  (: </dev/tcp/127.0.0.1/$port) 2>/dev/null || { echo "stand-in on port $port did not start"; exit 1; }
done

# Built before the proxy settings below, which would also catch the package restore.
dotnet build BackEnd.slnx -nologo -v q

export GOOGLE_APPLICATION_CREDENTIALS=$calisma/google/hizmet-hesabi.json
export HTTPS_PROXY=http://127.0.0.1:5011 NO_PROXY=127.0.0.1,localhost
export SSL_CERT_FILE=$calisma/google/fcm.pem
# Read by the tests: the centre's file of users and the pushes that FCM's stand-in received.
export MERKEZ_KULLANICILARI=$calisma/merkez-kullanicilar.json
export FCM_MESAJLARI=$calisma/google/mesajlar.log
case "${1:-}" in
  test) exec dotnet test BackEnd.slnx --no-build ;;
  start) exec dotnet run --no-build --project src --urls http://127.0.0.1:5000 ;;
  *) echo "usage: bash run.sh test|start"; exit 2 ;;
esac
