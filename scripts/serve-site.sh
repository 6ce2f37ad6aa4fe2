#!/usr/bin/env bash
# Serves an ASP.NET Web Forms part on 127.0.0.1: fastcgi-mono-server4 behind nginx.
# Usage: scripts/serve-site.sh <part folder> <http port> <fastcgi port> [<site folder>]
# Build the part first (dotnet build <part>/<name>.csproj). The site folder (a new temp folder
# unless given) gets the part's markup, web.config and resources from src/ and bin/ from the build.
set -euo pipefail
part=$(cd "$1" && pwd); http_port=$2; fcgi_port=$3
site=${4:-$(mktemp -d /tmp/site.XXXXXX)}
run=$(mktemp -d /tmp/site-run.XXXXXX)

mkdir -p "$site/bin" "$site/App_Data"
# The web app's settings (Config/) are the part's only where the site folder has none yet: a
# site keeps the settings its administrator or configuration page saved.
(cd "$part/src" && find . -type f ! -name '*.cs' ! -path './Config/*' -exec cp --parents {} "$site" \;)
(cd "$part/src" && find . -type f -path './Config/*' -exec sh -c '[ -e "$2/$1" ] || cp --parents "$1" "$2"' _ {} "$site" \;)
# The site's start page on /: the default document its web.config names, else Default.aspx.
start=$(sed -n '/<defaultDocument>/,/<\/defaultDocument>/s/.*<add value="\([^"]*\)".*/\1/p' "$site/web.config" | head -1)
start=${start:-Default.aspx}
cp "$part"/bin/Debug/*.dll "$site/bin/"
# The helper programs the site starts from its bin (WebAccessHelper.exe), whose assemblies it also loads.
cp "$part"/bin/Debug/*.exe "$part"/bin/Debug/*.exe.config "$site/bin/" 2>/dev/null || true
# The machine's ODBC driver list, which the database pages read from the registry (none installed here).
export MONO_REGISTRY_PATH="$site/App_Data/registry"
mkdir -p "$MONO_REGISTRY_PATH/LocalMachine/software/odbc/odbcinst.ini/odbc drivers"

cat > "$run/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $run/nginx.pid;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $run/body; fastcgi_temp_path $run/fastcgi; proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi; scgi_temp_path $run/scgi;
  include /etc/nginx/mime.types;
  server {
    listen 127.0.0.1:$http_port;
    root $site;
    index $start;
    location ~ ^/(bin|obj|App_Data|App_GlobalResources)/ { return 404; }
    location / {
      fastcgi_pass 127.0.0.1:$fcgi_port;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_index $start;
    }
  }
}
CONF

fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:"$fcgi_port" &
fcgi=$!
nginx -e "$run/error.log" -p "$run" -c "$run/nginx.conf" -g 'daemon off;' &
web=$!
trap 'kill $fcgi $web 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' TERM INT
echo "Serving $part on http://127.0.0.1:$http_port/ (site folder $site)"
wait
