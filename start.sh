#!/usr/bin/env bash
# Serves a built site with fastcgi-mono-server4 behind nginx until Ctrl-C.
# Usage: ./start.sh [SITE_FOLDER, default src] [PORT, default 8080]; the FastCGI server takes PORT + 1.
set -eu
site=$(readlink -f "${1:-$(dirname "$0")/src}")
port=${2:-8080}
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
daemon off;
error_log stderr;
pid $run/nginx.pid;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$((port + 1));
        }
    }
}
CONF
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:$((port + 1)) &
nginx -p "$run" -c "$run/nginx.conf" &
echo "Serving $site at http://127.0.0.1:$port/z-admin/Default.aspx (Ctrl-C stops)"
wait -n
