# Sourced before running the program or its tests under Mono (from the repository root): the ODBC
# data source of the MariaDB replacement, and a Mono config that adds stubs/odbc's SQLBindCol to
# the system one (building that library with gcc when it is missing).
export ODBCINI=$PWD/db/odbc.ini MONO_IOMAP=all
[ stubs/odbc/libodbcbindfix.so -nt stubs/odbc/odbcbindfix.c ] ||
    gcc -shared -fPIC -O2 -o stubs/odbc/libodbcbindfix.so stubs/odbc/odbcbindfix.c -ldl
MONO_CONFIG=${TMPDIR:-/tmp}/lanvitro-mono.config
sed "s|<configuration>|<configuration><dllmap dll=\"libodbc.so.2\"><dllentry dll=\"$PWD/stubs/odbc/libodbcbindfix.so\" name=\"SQLBindCol\" target=\"LanvitroSQLBindCol\"/></dllmap><dllmap dll=\"libodbc.so.2\" target=\"libodbc.so.2\"/>|" /etc/mono/config >"$MONO_CONFIG"
export MONO_CONFIG
