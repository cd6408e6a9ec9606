#!/usr/bin/env bash
# Starts the SQL Server stand-in (stubs/SqlServer), then the program, or with "test" the tests against
# a new PostgreSQL database made from tests/db.sql; stops the stand-in when they end.
set -e
cd "$(dirname "$0")"
pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- psql -q "$@"; else sudo -u postgres psql -q "$@"; fi; }
dotnet build stubs/SqlServer
dotnet run --no-build --project stubs/SqlServer & stub=$!
trap 'kill $stub; wait $stub || true' EXIT
for i in $(seq 30); do (exec 3<>/dev/tcp/127.0.0.1/1433) 2>/dev/null && break; sleep 1; done
if [ "$1" = test ]; then
  pg -c "drop database if exists backend_test" -c "drop role if exists backend_test" \
    -c "create role backend_test login password 'backend_test'" -c "create database backend_test owner backend_test"
  PGPASSWORD=backend_test psql -q -h localhost -U backend_test backend_test -f tests/db.sql
  xvfb-run -a dotnet test tests
else
  dotnet build src/WinDBRepresentation
  $([ -n "$DISPLAY" ] || echo xvfb-run -a) mono src/WinDBRepresentation/bin/Debug/net48/WinDBRepresentation.exe
fi
