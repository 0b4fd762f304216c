#!/usr/bin/env bash
# Runs the example after the build: loads contacts.sql into the Access file (the Jet stand-in's
# SQLite file) beside the program and into the SQL Server stand-in's file, starts that stand-in,
# runs the example with the given arguments, then stops the stand-in.
set -euo pipefail
cd "$(dirname "$0")"
out=bin/Debug/net48
rm -f $out/Contacts.mdb $out/Contacts.db
sqlite3 $out/Contacts.mdb < contacts.sql
sqlite3 $out/Contacts.db < contacts.sql
mono ../stubs/SqlServer/bin/Debug/net48/SqlServer.exe 14331 $out/Contacts.db > /dev/null &
server=$!
trap 'kill $server' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/14331) 2>/dev/null; do sleep 0.2; done
mono $out/Example.exe "$@"
