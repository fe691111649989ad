#!/bin/bash
# Installs what is missing, builds stubs/, starts PostgreSQL, the FastCGI server and nginx on http://127.0.0.1:8080/.
set -e
cd "$(dirname "$0")"
PAQUETES="mono-devel libmono-system-data-linq4.0-cil libmono-system-web-extensions4.0-cil mono-fastcgi-server4 nginx-light postgresql"
dpkg -s $PAQUETES >/dev/null 2>&1 || { apt-get update -q; DEBIAN_FRONTEND=noninteractive apt-get install -y -q $PAQUETES; }
dotnet build -nologo -v q stubs -o stubs/bin
mkdir -p src/Bin && cp stubs/bin/stubs.dll stubs/bin/paises.txt src/Bin/

service postgresql start
if ! su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname = 'salas'\"" | grep -q 1; then
  su postgres -c "psql -c \"CREATE USER salas PASSWORD 'salas'\" -c 'CREATE DATABASE salas OWNER salas'"
  PGPASSWORD=salas psql -q -h 127.0.0.1 -U salas salas -f db/schema.sql
fi

pkill -f fastcgi-mono-server4 || true
# The old server's socket can outlive its process for a moment: wait until port 9000 is free.
for i in $(seq 30); do (: <>/dev/tcp/127.0.0.1/9000) 2>/dev/null || break; sleep 1; done
rm -rf /tmp/*-temp-aspnet-0
MONO_PATH=$PWD/stubs/bin nohup fastcgi-mono-server4 /applications=/:$PWD/src /socket=tcp:127.0.0.1:9000 >/tmp/salas-fastcgi.log 2>&1 &
cat >/tmp/salas-nginx.conf <<CONF
pid /tmp/salas-nginx.pid;
error_log /tmp/salas-nginx.log;
events {}
http {
  server {
    listen 127.0.0.1:8080;
    root $PWD/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:9000;
    }
  }
}
CONF
nginx -c /tmp/salas-nginx.conf -s stop 2>/dev/null || true
sleep 1
nginx -c /tmp/salas-nginx.conf
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:8080/Default.aspx && exit 0; sleep 2; done
echo "the site did not answer; see /tmp/salas-fastcgi.log" >&2; exit 1
