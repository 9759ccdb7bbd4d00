#!/usr/bin/env bash
# Builds Ixlelin, makes its database when there is none, and serves it on http://127.0.0.1:$PORT (8080 by default)
# through fastcgi-mono-server4 behind nginx, in the foreground until stopped.
set -eu
cd "$(dirname "$0")"
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
WEB=$PWD/src/Ixlelin.Web
dotnet build src/Ixlelin.csproj -nologo -v q
[ -f "$WEB/App_Data/ixlelin.db" ] || sqlite3 "$WEB/App_Data/ixlelin.db" < "$WEB/App_Data/ixlelin.sql"
RUN=$(mktemp -d)
cat > "$RUN/nginx.conf" <<CONF
daemon off; pid $RUN/nginx.pid; error_log $RUN/nginx.err; events {}
http { access_log off; server { listen 127.0.0.1:$PORT; location / {
  include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO "";
  fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
  root $WEB; fastcgi_pass 127.0.0.1:$FCGI_PORT; } } }
CONF
fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:$FCGI_PORT &
FCGI=$!
trap 'kill $FCGI 2>/dev/null; rm -rf "$RUN"' EXIT
echo "Ixlelin: http://127.0.0.1:$PORT/aspx/UserPanel/UID02802C.aspx?ZZLiveBlock=DEMO"
nginx -p "$RUN" -c "$RUN/nginx.conf"
