/*
 * STAND-IN for the Winner design program and its native bridge WinnerComLib.dll, which cannot
 * be had on these machines. It is not Winner: it exports the five calls that WinnerComLib.cs
 * declares and behaves like a person working in Winner, so that the agent's own code runs.
 *
 *   IsWinnerInstalled   1, or 0 when WINNER_STUB_NOT_INSTALLED=1
 *   InitWinnerCom       0, then reports "initialised" through the callback from its own thread
 *   SendCommand 10      a <Winner><Drawing Command="NEW|OPEN"> command: writes
 *                       <OutputFolder>/<OutputFileName>.drw (a copy of InputDrawing when given),
 *                       reports it open, then after WINNER_STUB_DELAY_MS (default 3000) writes
 *                       <OutputFileName>.bck and reports a backup, and after the same time again
 *                       saves and reports save-and-close (Save="FALSE" for READ_ONLY);
 *                       with WINNER_STUB_CRASH=1 it reports the process stopped instead of closing
 *   SendCommand 11      activates an open drawing by name: 0 when open, -3 otherwise
 * CloseWinnerCom ends the pending work, so no events follow it.
 * Bad calls answer WinnerException's codes: -13 before init, -10 for an unreadable command.
 * Event ids match Elvafen.Int.WinnerDesign.ServiceModel.WinnerComLibEventId.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define EVENT_INITIALIZED 1
#define EVENT_DRAWING_COMMAND 10
#define EVENT_ACTIVATE_DRAWING 11
#define EVENT_DRAWING_OPENED 20
#define EVENT_DRAWING_SAVE_CLOSE 21
#define EVENT_DRAWING_BACKUP 22
#define EVENT_PROCESS_STOPPED 30

#define MAX_OPEN 32
#define MAX_TEXT 4096

typedef int (*callback_func)(int eventId, const char *eventData);

typedef struct {
    char folder[MAX_TEXT];
    char name[MAX_TEXT];
    int readOnly;
    int generation;
} drawing;

static callback_func callback;
static int initialized;
static int generation;
static char open_names[MAX_OPEN][MAX_TEXT];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static int env_flag(const char *name)
{
    const char *v = getenv(name);
    return v != NULL && strcmp(v, "1") == 0;
}

static int delay_ms(void)
{
    const char *v = getenv("WINNER_STUB_DELAY_MS");
    return v != NULL ? atoi(v) : 3000;
}

static void notify(int eventId, const char *data)
{
    if (callback != NULL)
        callback(eventId, data);
}

/* Copies the text of <tag>...</tag> (or the value of attr="...") into out; 0 when absent. */
static int xml_text(const char *xml, const char *tag, char *out)
{
    char open[128];
    snprintf(open, sizeof open, "<%s>", tag);
    const char *start = strstr(xml, open);
    if (start == NULL)
        return 0;
    start += strlen(open);
    const char *end = strchr(start, '<');
    if (end == NULL || end - start >= MAX_TEXT)
        return 0;
    memcpy(out, start, end - start);
    out[end - start] = '\0';
    return 1;
}

static int xml_attr(const char *xml, const char *attr, char *out, size_t size)
{
    char open[128];
    snprintf(open, sizeof open, " %s=\"", attr);
    const char *start = strstr(xml, open);
    if (start == NULL)
        return 0;
    start += strlen(open);
    const char *end = strchr(start, '"');
    if (end == NULL || (size_t)(end - start) >= size)
        return 0;
    memcpy(out, start, end - start);
    out[end - start] = '\0';
    return 1;
}

static int set_open(const char *name, int open)
{
    int found = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_OPEN && !found; i++) {
        if (open ? open_names[i][0] == '\0' : strcmp(open_names[i], name) == 0) {
            strcpy(open_names[i], open ? name : "");
            found = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return found;
}

static int is_open(const char *name)
{
    int found = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_OPEN; i++)
        found |= name[0] != '\0' && strcmp(open_names[i], name) == 0;
    pthread_mutex_unlock(&lock);
    return found;
}

static int copy_file(const char *from, const char *to, const char *append)
{
    FILE *out = fopen(to, "wb");
    if (out == NULL)
        return 0;
    FILE *in = from != NULL ? fopen(from, "rb") : NULL;
    if (in != NULL) {
        char buffer[8192];
        size_t n;
        while ((n = fread(buffer, 1, sizeof buffer, in)) > 0)
            fwrite(buffer, 1, n, out);
        fclose(in);
    }
    if (append != NULL)
        fputs(append, out);
    fclose(out);
    return 1;
}

static void drawing_event(int eventId, const drawing *d, const char *save)
{
    char data[3 * MAX_TEXT];
    if (save != NULL)
        snprintf(data, sizeof data, "<Winner><Drawing Save=\"%s\" Closed=\"TRUE\"><OutputFolder>%s</OutputFolder>"
                 "<OutputFileName>%s</OutputFileName></Drawing></Winner>", save, d->folder, d->name);
    else
        snprintf(data, sizeof data, "<Winner><Drawing><OutputFolder>%s</OutputFolder>"
                 "<OutputFileName>%s</OutputFileName></Drawing></Winner>", d->folder, d->name);
    notify(eventId, data);
}

static void *initialize(void *unused)
{
    (void)unused;
    usleep(300 * 1000);
    initialized = 1;
    notify(EVENT_INITIALIZED, "");
    return NULL;
}

/* The person at Winner: works a while, backs up, saves and closes (or Winner stops). */
static void *work_on_drawing(void *arg)
{
    drawing *d = arg;
    char drw[2 * MAX_TEXT + 8], bck[2 * MAX_TEXT + 8];
    snprintf(drw, sizeof drw, "%s/%s.drw", d->folder, d->name);
    snprintf(bck, sizeof bck, "%s/%s.bck", d->folder, d->name);

    usleep(delay_ms() * 1000);
    if (d->generation == generation && !d->readOnly) {
        copy_file(drw, bck, "edited in Winner\n");
        drawing_event(EVENT_DRAWING_BACKUP, d, NULL);
    }
    if (d->generation == generation)
        usleep(delay_ms() * 1000);
    /* After CloseWinnerCom Winner is gone: nothing more is reported. */
    if (d->generation == generation) {
        set_open(d->name, 0);
        if (env_flag("WINNER_STUB_CRASH")) {
            notify(EVENT_PROCESS_STOPPED, "");
        } else {
            if (!d->readOnly)
                copy_file(bck, drw, NULL);
            drawing_event(EVENT_DRAWING_SAVE_CLOSE, d, d->readOnly ? "FALSE" : "TRUE");
        }
    }
    free(d);
    return NULL;
}

static int drawing_command(const char *xml)
{
    char command[16], mode[16], input[MAX_TEXT], path[2 * MAX_TEXT + 8];
    drawing *d = calloc(1, sizeof *d);
    if (!xml_attr(xml, "Command", command, sizeof command) || !xml_text(xml, "OutputFolder", d->folder)
        || !xml_text(xml, "OutputFileName", d->name)
        || (strcmp(command, "NEW") != 0 && strcmp(command, "OPEN") != 0)) {
        free(d);
        return -10;
    }
    d->generation = generation;
    d->readOnly = xml_attr(xml, "OpenMode", mode, sizeof mode) && strcmp(mode, "READ_ONLY") == 0;
    int hasInput = strcmp(command, "OPEN") == 0 && xml_text(xml, "InputDrawing", input);

    snprintf(path, sizeof path, "%s/%s.drw", d->folder, d->name);
    /* Opening the drawing where it lies keeps it as it is. */
    int written = hasInput && strcmp(input, path) == 0 ? 1 : copy_file(hasInput ? input : NULL, path, hasInput ? NULL : "new Winner drawing\n");
    if (!written || !set_open(d->name, 1)) {
        free(d);
        return -1;
    }
    drawing_event(EVENT_DRAWING_OPENED, d, NULL);

    pthread_t thread;
    pthread_create(&thread, NULL, work_on_drawing, d);
    pthread_detach(thread);
    return 0;
}

int IsWinnerInstalled(const char *winnerRegKey)
{
    (void)winnerRegKey;
    return env_flag("WINNER_STUB_NOT_INSTALLED") ? 0 : 1;
}

int RegisterCallback(callback_func func)
{
    callback = func;
    return 0;
}

int InitWinnerCom(const char *clientId, const char *commandLine)
{
    (void)commandLine;
    if (clientId == NULL || clientId[0] == '\0')
        return -10;
    pthread_t thread;
    pthread_create(&thread, NULL, initialize, NULL);
    pthread_detach(thread);
    return 0;
}

int CloseWinnerCom(void)
{
    pthread_mutex_lock(&lock);
    initialized = 0;
    generation++;
    memset(open_names, 0, sizeof open_names);
    pthread_mutex_unlock(&lock);
    return 0;
}

int SendCommand(int eventId, const char *eventData)
{
    if (!initialized)
        return -13;
    if (eventData == NULL)
        return -10;
    switch (eventId) {
    case EVENT_DRAWING_COMMAND:
        return drawing_command(eventData);
    case EVENT_ACTIVATE_DRAWING:
        return is_open(eventData) ? 0 : -3;
    default:
        return -10;
    }
}
