/*
 * STAND-IN for the Showcase service and its native bridge ShowcaseComLib.dll, which cannot be
 * had on these machines. It is not the service: it exports the four calls that ShowcaseComLib.cs
 * declares and does the bridge's visible work locally.
 *
 *   RegisterCallback   keeps the pointer
 *   InitShowcaseCom    reads the <Showcase><Account>/<Settings> init XML: 0 with an account and a
 *                      password, -20 (LOGIN_FAILED) without, -10 for a missing client id; every
 *                      call writes a line into <logFolder>/ShowcaseComLib.log
 *   SendCommand(1, x)  answers <Result><ResultCode/><ResultMessage/></Result>: 0 for a command of
 *                      a known kind (InformCustomer, SetCustomerInfo, PublishAlternative) after a
 *                      successful init, -13 before it, -10 for a command it cannot read;
 *                      PublishAlternative writes the published command into the export folder
 *   CloseShowcaseCom   0
 */
#include <stdio.h>
#include <string.h>

#define MAX_TEXT 4096

typedef int (*callback_func)(int eventId, const char *eventData);

static callback_func callback;
static int initialized;
static int published;
static char log_folder[MAX_TEXT];
static char export_folder[MAX_TEXT];
static char result[512];

static int xml_text(const char *xml, const char *tag, char *out)
{
    char open[128];
    snprintf(open, sizeof open, "<%s>", tag);
    const char *start = strstr(xml, open);
    out[0] = '\0';
    if (start == NULL)
        return 0;
    start += strlen(open);
    const char *end = strchr(start, '<');
    if (end == NULL || end - start >= MAX_TEXT)
        return 0;
    memcpy(out, start, end - start);
    out[end - start] = '\0';
    return end > start;
}

static void log_line(const char *call, int code)
{
    char path[MAX_TEXT + 32];
    snprintf(path, sizeof path, "%s/ShowcaseComLib.log", log_folder);
    FILE *f = log_folder[0] != '\0' ? fopen(path, "a") : NULL;
    if (f != NULL) {
        fprintf(f, "%s result=%d\n", call, code);
        fclose(f);
    }
}

static const char *answer(int code, const char *message)
{
    snprintf(result, sizeof result, "<?xml version=\"1.0\"?><Result><ResultCode>%d</ResultCode>"
             "<ResultMessage>%s</ResultMessage></Result>", code, message);
    log_line("SendCommand", code);
    return result;
}

static int has_root(const char *xml, const char *name)
{
    char open[64];
    snprintf(open, sizeof open, "<%s", name);
    const char *at = strstr(xml, open);
    return at != NULL && (at[strlen(open)] == ' ' || at[strlen(open)] == '>' || at[strlen(open)] == '/');
}

int RegisterCallback(callback_func func)
{
    callback = func;
    return 0;
}

int InitShowcaseCom(const char *clientId, const char *logFolder, const char *initData)
{
    char account[MAX_TEXT], password[MAX_TEXT];
    snprintf(log_folder, sizeof log_folder, "%s", logFolder != NULL ? logFolder : "");
    int code = 0;
    if (clientId == NULL || clientId[0] == '\0' || initData == NULL)
        code = -10;
    else if (!xml_text(initData, "CloudAccount", account) || !xml_text(initData, "CloudPassword", password))
        code = -20;
    else
        xml_text(initData, "ExportFolder", export_folder);
    initialized = code == 0;
    log_line("InitShowcaseCom", code);
    return code;
}

int CloseShowcaseCom(void)
{
    initialized = 0;
    log_line("CloseShowcaseCom", 0);
    return 0;
}

const char *SendCommand(int eventId, const char *eventData)
{
    if (!initialized)
        return answer(-13, "NOT_INITIALIZED");
    if (eventId != 1 || eventData == NULL)
        return answer(-10, "INVALID_PARAMETER");
    if (has_root(eventData, "PublishAlternative")) {
        char path[MAX_TEXT + 64];
        snprintf(path, sizeof path, "%s/PublishAlternative_%03d.xml", export_folder, ++published);
        FILE *f = fopen(path, "w");
        if (f == NULL)
            return answer(-1, "ERROR");
        fputs(eventData, f);
        fclose(f);
        return answer(0, "OK");
    }
    if (has_root(eventData, "InformCustomer") || has_root(eventData, "SetCustomerInfo"))
        return answer(0, "OK");
    return answer(-10, "INVALID_PARAMETER");
}
