# Sourced before running the program or its tests under Mono (from the repository root): the
# host machine's Australian culture (day-first dates), the ODBC data source of the MariaDB
# replacement, and a Mono config that adds stubs/odbc's SQLBindCol, SQLExecDirectW and SQLPrepareW
# to the system one (building that library with gcc when it is missing).
export LANG=en_AU.UTF-8 ODBCINI=$PWD/db/odbc.ini MONO_IOMAP=all
[ stubs/odbc/libodbcbindfix.so -nt stubs/odbc/odbcbindfix.c ] ||
    gcc -shared -fPIC -O2 -o stubs/odbc/libodbcbindfix.so stubs/odbc/odbcbindfix.c -ldl
MONO_CONFIG=${TMPDIR:-/tmp}/lanvitro-mono.config
sed "s|<configuration>|<configuration><dllmap dll=\"libodbc.so.2\">$(printf "<dllentry dll=\"$PWD/stubs/odbc/libodbcbindfix.so\" name=\"%s\" target=\"Lanvitro%s\"/>" SQLBindCol SQLBindCol SQLExecDirectW SQLExecDirectW SQLPrepareW SQLPrepareW)</dllmap><dllmap dll=\"libodbc.so.2\" target=\"libodbc.so.2\"/>|" /etc/mono/config >"$MONO_CONFIG"
export MONO_CONFIG
