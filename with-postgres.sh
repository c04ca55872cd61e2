#!/usr/bin/env bash
# Runs the command it is given against a throwaway PostgreSQL: started as the postgres user on
# 127.0.0.1 and a free port, with ConnectionStrings__StorageGameUserEntities pointing at it, then
# stopped and removed. Run it as root.
set -eu
if ! ls /usr/lib/postgresql/*/bin/initdb >/dev/null 2>&1; then
  apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q postgresql >/dev/null
fi
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
dir=$(mktemp -d)
chown postgres "$dir"
pg() { (cd "$dir" && runuser -u postgres -- "$bin/$@"); }
trap 'pg pg_ctl -D "$dir/data" -m fast stop >/dev/null || true; rm -rf "$dir"' EXIT
pg initdb -D "$dir/data" -U postgres -A trust >/dev/null
pg pg_ctl -D "$dir/data" -l "$dir/log" -w -o "-c listen_addresses=127.0.0.1 -p $port -k $dir" start >/dev/null
export ConnectionStrings__StorageGameUserEntities="Host=127.0.0.1;Port=$port;Username=postgres;Database=storage_game_user"
"$@"
