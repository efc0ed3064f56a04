/*
 * Stand-in for the parts of Windows that IxmeLix calls by P/Invoke and that Mono on Linux lacks:
 * advapi32 token privileges, kernel32 firmware variables, user32 foreground window, msi.dll,
 * the agent's QuasaliaPaaSTest.dll, identprv.dll and CmpTrWmi.dll. Mono is pointed at this
 * library by the dllmap lines in 003_IxmeLix/App.config.
 *
 * Firmware variables are files, one a name and GUID: $IXMELIX_UEFI_VARS/<guid>/<name>.bin
 * (default ~/.ixmelix/uefivars). The agent's ESN is kept in ~/.ixmelix/agent_esn. The
 * inventory is read from identity.txt beside this library.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

typedef uint16_t wchar16;

#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_ENVVAR_NOT_FOUND 203

static void narrow(const wchar16 *w, char *out, size_t size)
{
    size_t i = 0;
    for (; w && w[i] && i + 1 < size; i++)
        out[i] = (w[i] < 0x80 && w[i] != '/' && w[i] != '\\') ? (char)w[i] : '_';
    out[i] = 0;
}

static void state_dir(char *out, size_t size)
{
    const char *home = getenv("HOME");
    snprintf(out, size, "%s/.ixmelix", home ? home : "/tmp");
    mkdir(out, 0755);
}

/* The variable's file; its GUID folder is made when create is set. */
static void var_path(const wchar16 *name, const wchar16 *guid, char *out, size_t size, int create)
{
    char n[256], g[64], dir[512];
    const char *root = getenv("IXMELIX_UEFI_VARS");
    narrow(name, n, sizeof n);
    narrow(guid, g, sizeof g);
    /* "{GUID}" in any case becomes the folder name "guid". */
    char *p = g;
    if (*p == '{') p++;
    size_t len = strlen(p);
    if (len && p[len - 1] == '}') p[len - 1] = 0;
    for (char *c = p; *c; c++) if (*c >= 'A' && *c <= 'Z') *c += 32;
    if (root && *root) {
        snprintf(dir, sizeof dir, "%s", root);
    } else {
        state_dir(dir, sizeof dir);
        strncat(dir, "/uefivars", sizeof dir - strlen(dir) - 1);
    }
    if (create) mkdir(dir, 0755);
    snprintf(out, size, "%s/%s", dir, p);
    if (create) mkdir(out, 0755);
    strncat(out, "/", size - strlen(out) - 1);
    strncat(out, n, size - strlen(out) - 1);
    strncat(out, ".bin", size - strlen(out) - 1);
}

/* kernel32 */

uint32_t GetFirmwareEnvironmentVariableExW(const wchar16 *name, const wchar16 *guid, void *buffer, uint32_t size, uint32_t *attributes)
{
    char path[1024];
    var_path(name, guid, path, sizeof path, 0);
    FILE *f = fopen(path, "rb");
    if (!f) { errno = ERROR_ENVVAR_NOT_FOUND; return 0; }
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    fseek(f, 0, SEEK_SET);
    if (len <= 0) { fclose(f); errno = ERROR_ENVVAR_NOT_FOUND; return 0; }
    if ((uint32_t)len > size || !buffer) { fclose(f); errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
    size_t got = fread(buffer, 1, (size_t)len, f);
    fclose(f);
    if (attributes) *attributes = 7; /* non-volatile, boot service and runtime access */
    errno = 0;
    return (uint32_t)got;
}

uint32_t GetFirmwareEnvironmentVariableW(const wchar16 *name, const wchar16 *guid, void *buffer, uint32_t size)
{
    uint32_t attributes;
    return GetFirmwareEnvironmentVariableExW(name, guid, buffer, size, &attributes);
}

/* Writing an empty value deletes the variable, as firmware does. */
int SetFirmwareEnvironmentVariableExW(const wchar16 *name, const wchar16 *guid, const void *value, uint32_t size, uint32_t attributes)
{
    char path[1024];
    (void)attributes;
    var_path(name, guid, path, sizeof path, 1);
    if (size == 0) {
        if (remove(path) != 0) { errno = ERROR_ENVVAR_NOT_FOUND; return 0; }
        errno = 0;
        return 1;
    }
    FILE *f = fopen(path, "wb");
    if (!f) { errno = ERROR_INVALID_PARAMETER; return 0; }
    size_t put = fwrite(value, 1, size, f);
    fclose(f);
    errno = 0;
    return put == size;
}

void *GetCurrentProcess(void) { return (void *)(intptr_t)-1; }

int CloseHandle(void *handle) { (void)handle; errno = 0; return 1; }

/* advapi32: the process may use every privilege it asks for. */

int OpenProcessToken(void *process, uint32_t access, void **token)
{
    (void)process; (void)access;
    *token = (void *)(intptr_t)4;
    errno = 0;
    return 1;
}

int LookupPrivilegeValueW(const wchar16 *system, const wchar16 *name, uint32_t luid[2])
{
    (void)system; (void)name;
    luid[0] = 22; /* SE_SYSTEM_ENVIRONMENT_PRIVILEGE */
    luid[1] = 0;
    errno = 0;
    return 1;
}

int AdjustTokenPrivileges(void *token, int disableAll, void *newState, uint32_t length, void *previous, uint32_t *returnLength)
{
    (void)token; (void)disableAll; (void)newState; (void)length; (void)previous; (void)returnLength;
    errno = 0;
    return 1;
}

/* user32 */

static void *foreground;

int SetForegroundWindow(void *window) { foreground = window; return 1; }

void *GetForegroundWindow(void) { return foreground; }

/* msi.dll: the package is taken as installed; the agent's services are not there to start. */

uint32_t MsiInstallProduct(const void *packagePath, const void *commandLine)
{
    (void)packagePath; (void)commandLine;
    return 0;
}

/* QuasaliaPaaSTest.dll: the agent's ESN and a call that lasts a few seconds. */

#define CALL_SECONDS 5
static time_t call_start;

int GetESN(uint8_t *esn, uint32_t esnSize)
{
    char dir[512], path[600], text[32] = {0};
    state_dir(dir, sizeof dir);
    snprintf(path, sizeof path, "%s/agent_esn", dir);
    FILE *f = fopen(path, "r");
    if (!f || fscanf(f, "%20s", text) != 1 || strlen(text) != 20) {
        if (f) fclose(f);
        static const char digits[] = "0123456789ABCDEF";
        srand((unsigned)time(NULL));
        for (int i = 0; i < 20; i++) text[i] = digits[rand() % 16];
        text[20] = 0;
        f = fopen(path, "w");
        if (f) fputs(text, f);
    }
    if (f) fclose(f);
    memset(esn, 0, esnSize);
    for (uint32_t i = 0; i < 20 && 2 * i + 1 < esnSize; i++) esn[2 * i] = (uint8_t)text[i]; /* UTF-16 */
    return 0;
}

int IsAgentCalling(void)
{
    return call_start != 0 && time(NULL) - call_start < CALL_SECONDS ? 1 : 0;
}

int StartAgentCall(void)
{
    if (!IsAgentCalling()) call_start = time(NULL);
    return 1; /* in call */
}

/* identprv.dll: the inventory, "<CT:setting name=... value=.../>" lines from identity.txt. */

int GetIdentity(char *buffer, int bufferSize, int *bytesWritten)
{
    Dl_info info;
    char path[1024];
    *bytesWritten = 0;
    if (!dladdr((void *)GetIdentity, &info) || !info.dli_fname) return 0;
    snprintf(path, sizeof path, "%s", info.dli_fname);
    char *slash = strrchr(path, '/');
    snprintf(slash ? slash + 1 : path, sizeof path - (slash ? (size_t)(slash + 1 - path) : 0), "identity.txt");
    FILE *f = fopen(path, "rb");
    if (!f) { errno = 2; return 0; }
    size_t got = fread(buffer, 1, (size_t)bufferSize, f);
    fclose(f);
    *bytesWritten = (int)got;
    errno = 0;
    return 1;
}

/* CmpTrWmi.dll: no theft-recovery interface on this host. */

int GetPcTheftRecoveryStatus(int *status, int *returnCode)
{
    *status = 0;
    *returnCode = 3; /* unsupported */
    return 0;
}
