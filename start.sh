#!/usr/bin/env bash
# Starts Scrum.Web on http://127.0.0.1:8080: fastcgi-mono-server4 serves 002_ScrumWeb/src behind nginx.
# Ctrl-C stops both. Build first with `dotnet build Scrum.Web.slnx`.
set -euo pipefail
ROOT="$(cd "$(dirname "$0")" && pwd)"
WEB="$ROOT/002_ScrumWeb/src"
RUN="$ROOT/tmp"
mkdir -p "$RUN/nginx/logs"
export TMPDIR="$RUN"   # Mono compiles the views here

# A fresh database from the schema script and its seed rows; an existing one is left alone.
[ -f "$WEB/App_Data/scrum.db" ] || sqlite3 "$WEB/App_Data/scrum.db" < "$WEB/App_Data/schema.sql"

cat > "$RUN/nginx/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid logs/nginx.pid;
error_log logs/error.log;
events { worker_connections 64; }
http {
    access_log logs/access.log;
    client_body_buffer_size 1m;
    fastcgi_max_temp_file_size 0;
    client_body_temp_path logs/body;
    fastcgi_temp_path logs/fastcgi;
    proxy_temp_path logs/proxy;
    uwsgi_temp_path logs/uwsgi;
    scgi_temp_path logs/scgi;
    server {
        listen 127.0.0.1:8080;
        root $WEB;
        location / {
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF

fastcgi-mono-server4 /applications=/:"$WEB"/ /socket=tcp:127.0.0.1:9000 &
FCGI=$!
nginx -p "$RUN/nginx/" -c nginx.conf &
NGINX=$!
trap 'kill $NGINX $FCGI 2>/dev/null; wait 2>/dev/null' INT TERM EXIT
echo "Scrum.Web: http://127.0.0.1:8080/"
wait
