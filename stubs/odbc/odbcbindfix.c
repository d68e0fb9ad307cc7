/*
 * Part of the MariaDB replacement of the SQL Server database: Mono's ODBC data reader unbinds a
 * column with SQLBindCol(column, NULL target, length 0, indicator), which by the ODBC rules keeps
 * the indicator bound. MariaDB's driver then writes into that freed indicator when the statement
 * is reused for the key statistics of a query, and the process crashes. Mono's config maps
 * odbc32's SQLBindCol here (see db/env.sh): a NULL target unbinds the indicator too; every other
 * call goes to unixODBC unchanged.
 */
#include <dlfcn.h>
#include <stddef.h>

/* The 64-bit unixODBC types of SQLBindCol. */
typedef short (*BindCol)(void *, unsigned short, short, void *, long, long *);

short LanvitroSQLBindCol(void *hstmt, unsigned short column, short type, void *target, long length, long *indicator)
{
    static BindCol real;
    if (real == NULL) {
        real = (BindCol)dlsym(dlopen("libodbc.so.2", RTLD_NOW), "SQLBindCol");
    }
    return real(hstmt, column, type, target, length, target == NULL ? NULL : indicator);
}
