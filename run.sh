#!/bin/bash
# Prepares and builds CalteRex, then:
#   bash run.sh test    runs the tests (under Xvfb when no DISPLAY is set)
#   bash run.sh start   starts the program on the current DISPLAY
# Installs what is missing from Debian's packages, starts the Firebird server when it is not
# running, and creates the program's user CALTEREX and its database once.
set -e
cd "$(dirname "$0")"
missing=""
for package in mono-devel xvfb xauth firebird3.0-server firebird3.0-utils; do
    dpkg -s $package >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
pgrep -x firebird >/dev/null || fbguard -daemon -forever
until (echo > /dev/tcp/127.0.0.1/3050) 2>/dev/null; do sleep 1; done
DATABASE=/var/lib/firebird/3.0/data/calterex.fdb
if [ ! -f $DATABASE ]; then
    . /etc/firebird/3.0/SYSDBA.password
    isql-fb -q <<SQL
CREATE DATABASE 'localhost:/tmp/calterex-setup.fdb' USER 'SYSDBA' PASSWORD '$ISC_PASSWORD';
CREATE OR ALTER USER CALTEREX PASSWORD 'calterex';
GRANT CREATE DATABASE TO USER CALTEREX;
COMMIT;
DROP DATABASE;
CREATE DATABASE 'localhost:$DATABASE' USER 'CALTEREX' PASSWORD 'calterex';
SQL
fi
dotnet build tests -nologo -v q
case "$1" in
    test)
        if [ -z "$DISPLAY" ]; then
            Xvfb :99 >/dev/null 2>&1 &
            trap "kill $!" EXIT
            export DISPLAY=:99
            sleep 1
        fi
        mono ${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/CalteRex.Tests.dll;;
    start)
        mono src/bin/Debug/net48/CalteRex.exe;;
esac
