#!/usr/bin/env bash
# Builds the web application and serves src/ with fastcgi-mono-server4 behind nginx on 127.0.0.1.
# Stop it with Ctrl+C.
set -eu
PORT=8080
FASTCGI_PORT=$((PORT + 1))
here=$(cd "$(dirname "$0")" && pwd)
run=$(mktemp -d)
dotnet build "$here/src/Billing.csproj" -nologo -v quiet
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log stderr;
events {}
http {
  access_log off;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  server {
    listen 127.0.0.1:$PORT;
    root $here/src;
    location = / { rewrite ^ /Shell.axd last; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
    }
  }
}
CONF
fastcgi-mono-server4 /applications=/:"$here/src" /socket=tcp:127.0.0.1:$FASTCGI_PORT &
trap 'kill $! 2>/dev/null' EXIT
echo "Open http://127.0.0.1:$PORT/"
nginx -c "$run/nginx.conf"
