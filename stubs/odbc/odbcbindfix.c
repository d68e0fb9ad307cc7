/*
 * Part of the MariaDB replacement of the SQL Server database, between Mono's ODBC calls and
 * unixODBC. Mono's config maps these functions of libodbc.so.2 here (see db/env.sh); every other
 * call goes to unixODBC unchanged.
 *
 * SQLBindCol: Mono's ODBC data reader unbinds a column with SQLBindCol(column, NULL target,
 * length 0, indicator), which by the ODBC rules keeps the indicator bound. MariaDB's driver then
 * writes into that freed indicator when the statement is reused for the key statistics of a
 * query, and the process crashes. A NULL target unbinds the indicator too.
 *
 * SQLExecDirectW, SQLPrepareW: the code's SQL is written for SQL Server. The statement (UTF-16)
 * is passed on with the three SQL Server forms it uses turned into MariaDB's: a quoted
 * 'd MMM yyyy' date literal (SqlHelper.FmtDateSQL; Mono's en-AU month is written "Jul.") as
 * 'yyyy-MM-dd', a leading "SELECT TOP n ..." as "SELECT ... LIMIT n", and, outside quoted names
 * and strings, a number run into a keyword ("5AND") as "5 AND". Nothing else is rewritten.
 */
#include <dlfcn.h>
#include <stddef.h>
#include <stdio.h>
#include <stdlib.h>

/* The 64-bit unixODBC types. */
typedef unsigned short SqlWChar;
typedef short (*BindCol)(void *, unsigned short, short, void *, long, long *);
typedef short (*StatementText)(void *, SqlWChar *, int);
#define SQL_NTS (-3)

static void *Real(const char *psName)
{
    return dlsym(dlopen("libodbc.so.2", RTLD_NOW), psName);
}

short LanvitroSQLBindCol(void *hstmt, unsigned short column, short type, void *target, long length, long *indicator)
{
    static BindCol real;
    if (real == NULL) {
        real = (BindCol)Real("SQLBindCol");
    }
    return real(hstmt, column, type, target, length, target == NULL ? NULL : indicator);
}

static int IsDigit(SqlWChar c) { return c >= '0' && c <= '9'; }
static int IsLetter(SqlWChar c) { return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'); }
static int IsSpace(SqlWChar c) { return c == ' ' || c == '\t' || c == '\r' || c == '\n'; }
static int IsNamePart(SqlWChar c) { return IsLetter(c) || IsDigit(c) || c == '_' || c == '@' || c == '$' || c == '#'; }
static SqlWChar Lower(SqlWChar c) { return c >= 'A' && c <= 'Z' ? c + ('a' - 'A') : c; }

/* Whether the text at p starts with the keyword (lower case) as a whole word. */
static int IsWord(const SqlWChar *p, long n, const char *psWord)
{
    long i = 0;
    for (; psWord[i] != 0; i++) {
        if (i >= n || Lower(p[i]) != psWord[i]) {
            return 0;
        }
    }
    return i >= n || !IsNamePart(p[i]);
}

static long SkipSpaces(const SqlWChar *p, long i, long n)
{
    while (i < n && IsSpace(p[i])) {
        i++;
    }
    return i;
}

/* The month (1-12) whose English name starts with the three letters at p, or 0. */
static int Month(const SqlWChar *p)
{
    static const char names[] = "janfebmaraprmayjunjulaugsepoctnovdec";
    int m;
    for (m = 0; m < 12; m++) {
        if (Lower(p[0]) == names[3 * m] && Lower(p[1]) == names[3 * m + 1] && Lower(p[2]) == names[3 * m + 2]) {
            return m + 1;
        }
    }
    return 0;
}

/*
 * When the quoted literal q[0..n) (quotes included) is a 'd MMM yyyy' date, writes it to out as
 * 'yyyy-MM-dd' and returns the characters written; else returns 0.
 */
static long Date(const SqlWChar *q, long n, SqlWChar *out)
{
    long i = 1;
    int iDay = 0, iMonth, iYear = 0, k;
    char sText[32];
    for (k = 0; k < 2 && i < n && IsDigit(q[i]); k++, i++) {
        iDay = iDay * 10 + q[i] - '0';
    }
    if (k == 0 || i + 4 >= n || q[i++] != ' ' || (iMonth = Month(q + i)) == 0) {
        return 0;
    }
    while (i < n && IsLetter(q[i])) {
        i++;
    }
    if (i < n && q[i] == '.') {
        i++;
    }
    if (i >= n || q[i++] != ' ') {
        return 0;
    }
    for (k = 0; k < 4 && i < n && IsDigit(q[i]); k++, i++) {
        iYear = iYear * 10 + q[i] - '0';
    }
    if (k != 4 || i != n - 1) {
        return 0;
    }
    snprintf(sText, sizeof sText, "'%04d-%02d-%02d'", iYear, iMonth, iDay);
    for (k = 0; sText[k] != 0; k++) {
        out[k] = sText[k];
    }
    return k;
}

/* The end (exclusive) of the quoted part starting at p[i] with the given closing character. */
static long QuotedEnd(const SqlWChar *p, long i, long n, SqlWChar close)
{
    for (i++; i < n; i++) {
        if (p[i] == close) {
            if (close == '\'' && i + 1 < n && p[i + 1] == '\'') {
                i++;
            } else {
                return i + 1;
            }
        }
    }
    return n;
}

/* A new NUL-terminated copy of the statement with the SQL Server forms turned into MariaDB's. */
static SqlWChar *Translate(const SqlWChar *in, long n)
{
    SqlWChar *out;
    long i = 0, o = 0, lTop = 0, lTopLength = 0, lSelect, lEnd, lDate;
    if (n < 0) {
        for (n = 0; in[n] != 0; n++) {
        }
    }
    out = malloc((2 * n + 16) * sizeof(SqlWChar));
    /* A leading SELECT TOP n: "TOP n" is left out and n kept for the LIMIT at the end. */
    lSelect = SkipSpaces(in, 0, n);
    if (IsWord(in + lSelect, n - lSelect, "select")) {
        long t = SkipSpaces(in, lSelect + 6, n);
        if (IsWord(in + t, n - t, "top")) {
            long d = SkipSpaces(in, t + 3, n);
            lEnd = d;
            while (lEnd < n && IsDigit(in[lEnd])) {
                lEnd++;
            }
            if (lEnd > d && lEnd < n && IsSpace(in[lEnd])) {
                lTop = d;
                lTopLength = lEnd - d;
                for (; o < t; o++) {
                    out[o] = in[o];
                }
                i = SkipSpaces(in, lEnd, n);
            }
        }
    }
    while (i < n) {
        SqlWChar c = in[i];
        if (c == '\'' || c == '[' || c == '"' || c == '`') {
            lEnd = QuotedEnd(in, i, n, c == '[' ? ']' : c);
            lDate = c == '\'' ? Date(in + i, lEnd - i, out + o) : 0;
            if (lDate > 0) {
                o += lDate;
                i = lEnd;
            } else {
                while (i < lEnd) {
                    out[o++] = in[i++];
                }
            }
        } else if (IsDigit(c) && (i == 0 || !IsNamePart(in[i - 1]))) {
            while (i < n && IsDigit(in[i])) {
                out[o++] = in[i++];
            }
            if (i < n && IsLetter(in[i])) {
                out[o++] = ' ';
            }
        } else {
            out[o++] = in[i++];
        }
    }
    if (lTopLength > 0) {
        const char *psLimit = " LIMIT ";
        while (o > 0 && (IsSpace(out[o - 1]) || out[o - 1] == ';')) {
            o--;
        }
        for (; *psLimit != 0; psLimit++) {
            out[o++] = *psLimit;
        }
        for (i = 0; i < lTopLength; i++) {
            out[o++] = in[lTop + i];
        }
    }
    out[o] = 0;
    return out;
}

static short PassTranslated(StatementText real, void *hstmt, SqlWChar *text, int length)
{
    SqlWChar *sql = Translate(text, length);
    short rc = real(hstmt, sql, SQL_NTS);
    free(sql);
    return rc;
}

short LanvitroSQLExecDirectW(void *hstmt, SqlWChar *text, int length)
{
    static StatementText real;
    if (real == NULL) {
        real = (StatementText)Real("SQLExecDirectW");
    }
    return PassTranslated(real, hstmt, text, length);
}

short LanvitroSQLPrepareW(void *hstmt, SqlWChar *text, int length)
{
    static StatementText real;
    if (real == NULL) {
        real = (StatementText)Real("SQLPrepareW");
    }
    return PassTranslated(real, hstmt, text, length);
}
