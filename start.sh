#!/usr/bin/env bash
# Runs parts of the product on this machine: ./start.sh <what>  (one function per case below)
#   services  the desktop web service site (008), the licence service stand-in, an SMTP receiver and the site of 009's
#             data portal services, until Ctrl-C
#   install   the installer wizard (002) under Mono, inside Xvfb when there is no display
#   desktop   the desktop program (006) under Mono, inside Xvfb when there is no display: ./start.sh desktop [file]
set -eu
cd "$(dirname "$0")"
export MONO_IOMAP=all FONTCONFIG_FILE="$PWD/.ci/fonts.conf"
build() { dotnet build "$1" -nologo -v q -clp:ErrorsOnly; }

services() {
  local site=008_BATDesktopServiceFramework/Site lic=stubs/LicenseService mails=out/mails portals=009_LorsaZo/Site pids=""
  build 007_BATDesktopLicenser/BATDesktopLicenser.csproj
  build 008_BATDesktopServiceFramework/BATDesktopServiceFramework.csproj
  build 009_LorsaZo/LorsaZo.csproj
  build stubs/WebHost/WebHost.csproj
  mkdir -p "$portals/bin"
  cp -r 009_LorsaZo/bin/Debug/net48/*.dll 009_LorsaZo/bin/Debug/net48/Data stubs/WebHost/bin/Debug/net48/WebHost.exe "$portals/bin/"
  mkdir -p "$site/bin" "$lic/bin" "$mails"
  cp 008_BATDesktopServiceFramework/bin/Debug/net48/*.dll stubs/WebHost/bin/Debug/net48/WebHost.exe "$site/bin/"
  cp 007_BATDesktopLicenser/bin/Debug/net48/*.dll stubs/WebHost/bin/Debug/net48/WebHost.exe "$lic/bin/"
  # The installer package the update catalogue (Site/Updates.xml) names: this build's installer (002).
  build 002_BATDesktopInstall/BATDesktopInstall.csproj
  local zip="$site/Updates/2.27.1.0/Light/BATDesktopSetup.zip"
  python3 -c 'import os, sys, zipfile
os.makedirs(os.path.dirname(sys.argv[1]), exist_ok=True)
zipfile.ZipFile(sys.argv[1], "w").write(sys.argv[2], "BATDesktopInstall.exe")' "$zip" 002_BATDesktopInstall/bin/Debug/net48/BATDesktopInstall.exe
  trap 'kill $pids 2>/dev/null' EXIT
  trap 'exit 130' INT TERM
  python3 stubs/MailReceiver/smtp_receiver.py 2525 "$mails" & pids="$pids $!"
  (cd "$site" && exec mono bin/WebHost.exe . 8081) & pids="$pids $!"
  (cd "$lic" && exec mono bin/WebHost.exe . 8082) & pids="$pids $!"
  (cd "$portals" && exec mono bin/WebHost.exe . 8083) & pids="$pids $!"
  sleep 2
  cat <<TXT
Desktop web service : http://127.0.0.1:8081/DesktopWebService.asmx   (appSettings DesktopWebServiceUrl)
Installer download  : http://127.0.0.1:8081/Download.aspx            (appSettings DesktopDownloadUrl)
Error log upload    : http://127.0.0.1:8081/ErrorLogger.aspx
Licence service     : http://127.0.0.1:8082/DesktopLicWebService.asmx (appSettings DesktopLicWebServiceUrl; refuses every call)
SMTP receiver       : 127.0.0.1:2525, mails saved in $(pwd)/$mails
OLAP data portal    : http://127.0.0.1:8083/BATOlapDataPortalService.asmx (OlapDataPortalRemote; Analysis Services stand-in)
Business data portal: http://127.0.0.1:8083/BATDataPortalService.asmx     (DataPortalRemote; needs SQL Server)
Ctrl-C stops them.
TXT
  wait
}

install() {
  build 002_BATDesktopInstall/BATDesktopInstall.csproj
  local exe=$PWD/002_BATDesktopInstall/bin/Debug/net48/BATDesktopInstall.exe k
  local reg="${MONO_REGISTRY_PATH:-/etc/mono/registry}"; local net="$reg/LocalMachine/software/microsoft/.netframework"
  # Keys every Windows has that Mono's registry lacks (a folder per key, names in lower case, values in values.xml):
  # .NETFramework's InstallRoot (here Mono's framework folder), the Uninstall keys and the user's Software\Classes.
  for k in "$net" {"$reg/LocalMachine","$HOME/.mono/registry/CurrentUser"}/software/microsoft/windows/currentversion/uninstall \
    "$HOME/.mono/registry/CurrentUser/software/classes"; do mkdir -p "$k"; done
  [ -e "$net/values.xml" ] || echo '<values><value name="InstallRoot" type="string">/usr/lib/mono/</value></values>' > "$net/values.xml"
  # The prerequisites page's components, which nothing calls here (the Analysis Services stand-in in OlapFramework.dll
  # stands in for the client libraries): their COM classes, and their files where the page looks (Program Files and the
  # system folder are "" under Mono, so in the current folder and in /).
  for k in a07ccd0c-8148-11d0-87bb-00c04fc33942 b9776fc2-70d8-4664-a0df-998114524d67 2933bf90-7b36-11d2-b20e-00c04f983e60 \
    53f9c3bc-275f-4fa5-b3e6-25edcd512023; do mkdir -p "$reg/ClassesRoot/clsid/{$k}" "$reg/ClassesRoot/wow6432node/clsid/{$k}"; done
  mkdir -p out/install && cd out/install
  touch -a /MsXml6.dll 'Microsoft.NET\ADOMD.NET\100\Microsoft.AnalysisServices.AdomdClient.dll' 'Microsoft Analysis Services\AS OLEDB\10\msolap100.dll'
  if [ -n "${DISPLAY:-}" ]; then exec mono "$exe" "$@"; fi
  exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "$@"
}

desktop() {
  build 006_BATDesktop/BATDesktop.csproj
  .ci/printer
  local exe=006_BATDesktop/bin/Debug/net48/BATDesktop.exe args=() a
  # A relative file path is taken from the folder ./start.sh was called in.
  for a in "$@"; do case "$a" in /*) args+=("$a") ;; *) args+=("$OLDPWD/$a") ;; esac; done
  if [ -n "${DISPLAY:-}" ]; then exec mono "$exe" "${args[@]}"; fi
  exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe" "${args[@]}"
}

case "${1:-}" in
  services) services ;;
  install) shift; install "$@" ;;
  desktop) shift; desktop "$@" ;;
  *) echo "usage: ./start.sh services|install|desktop [file]" >&2; exit 2 ;;
esac
