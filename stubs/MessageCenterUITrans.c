/*
 * Stand-in for the suite's native helper MessageCenterUITrans.dll, which cannot be had here.
 * It plays no service: it keeps the callbacks the UI registers, so that whoever plays the
 * service can call them (GetRegisteredCallback), and records each call the UI makes to the
 * service as one line of an in-memory journal (TakeJournal). Log writes to MessageCenterUI.log
 * in the working folder. There is no registry and no chart renderer here.
 * Built with gcc into a shared library named exactly MessageCenterUITrans.dll.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*callback_t)(void);

static struct
{
    const char *name;
    callback_t ptr;
} callbacks[26];
static int callbacks_count = 0;

static void keep_callback(const char *name, callback_t ptr)
{
    for (int i = 0; i < callbacks_count; i++)
    {
        if (strcmp(callbacks[i].name, name) == 0)
        {
            callbacks[i].ptr = ptr;
            return;
        }
    }
    callbacks[callbacks_count].name = name;
    callbacks[callbacks_count].ptr = ptr;
    callbacks_count++;
}

#define REGISTER(name) \
    int name(callback_t ptr) { keep_callback(#name, ptr); return 1; }

REGISTER(RegisterWndShowCallback)
REGISTER(RegisterWndCloseCallback)
REGISTER(RegisterNormalMessageCallback)
REGISTER(RegisterPhoneMessageCallback)
REGISTER(RegisterPhoneMessageCloseCallback)
REGISTER(RegisterProgressMessageCallback)
REGISTER(RegisterChartMessageCallback)
REGISTER(RegisterPowerMessageCallback)
REGISTER(RegisterRefreshDocCallback)
REGISTER(RegisterUpdateDocCallback)
REGISTER(RegisterDocSyncResultCallback)
REGISTER(RegisterRefreshClipboardCallback)
REGISTER(RegisterUpdateClipboardCallback)
REGISTER(RegisterPhoneStatusCallback)
REGISTER(RegisterRecordStatusCallback)
REGISTER(RegisterTipsCloseCallback)
REGISTER(RegisterUISyncMessageCallback)
REGISTER(RegisterUISyncDocCallback)
REGISTER(RegisterUISyncClipboardCallback)
REGISTER(RegisterUISyncStatusCallback)
REGISTER(RegisterPerformanceStatusCallback)
REGISTER(RegisterPhoneAuthorizeResultCallback)
REGISTER(RegisterNotifyAbilityCallback)
REGISTER(RegisterNotifyHandOffStatusCallback)
REGISTER(RegisterNotifyPhoneClickEnableStatusCallback)
REGISTER(RegisterPhoneLockScreenCallback)

/* For whoever plays the service: the callback registered through the named Register call. */
callback_t GetRegisteredCallback(const char *register_name)
{
    for (int i = 0; i < callbacks_count; i++)
    {
        if (strcmp(callbacks[i].name, register_name) == 0)
        {
            return callbacks[i].ptr;
        }
    }
    return NULL;
}

/* A growing UTF-8 text. */
typedef struct
{
    char *data;
    size_t length;
} text_t;

static void text_append(text_t *text, const char *part)
{
    size_t length = strlen(part);
    text->data = realloc(text->data, text->length + length + 1);
    memcpy(text->data + text->length, part, length + 1);
    text->length += length;
}

/* Appends a UTF-16 string as UTF-8. */
static void text_append_utf16(text_t *text, const uint16_t *part)
{
    char utf8[5];
    for (; part != NULL && *part != 0; part++)
    {
        uint32_t code = *part;
        if (code >= 0xD800 && code < 0xDC00 && part[1] >= 0xDC00 && part[1] < 0xE000)
        {
            code = 0x10000 + ((code - 0xD800) << 10) + (part[1] - 0xDC00);
            part++;
        }
        if (code < 0x80)
        {
            utf8[0] = (char)code;
            utf8[1] = 0;
        }
        else if (code < 0x800)
        {
            utf8[0] = (char)(0xC0 | (code >> 6));
            utf8[1] = (char)(0x80 | (code & 0x3F));
            utf8[2] = 0;
        }
        else if (code < 0x10000)
        {
            utf8[0] = (char)(0xE0 | (code >> 12));
            utf8[1] = (char)(0x80 | ((code >> 6) & 0x3F));
            utf8[2] = (char)(0x80 | (code & 0x3F));
            utf8[3] = 0;
        }
        else
        {
            utf8[0] = (char)(0xF0 | (code >> 18));
            utf8[1] = (char)(0x80 | ((code >> 12) & 0x3F));
            utf8[2] = (char)(0x80 | ((code >> 6) & 0x3F));
            utf8[3] = (char)(0x80 | (code & 0x3F));
            utf8[4] = 0;
        }
        text_append(text, utf8);
    }
}

static text_t journal = { NULL, 0 };
static char *journal_taken = NULL;

/* For whoever plays the service: the journal lines recorded since the last read. The text stays
 * valid until the next read. */
const char *TakeJournal(void)
{
    free(journal_taken);
    journal_taken = journal.data != NULL ? journal.data : calloc(1, 1);
    journal.data = NULL;
    journal.length = 0;
    return journal_taken;
}

/* A journal line is the call's name, then each argument after a tab. */
static void record_name(const char *name)
{
    text_append(&journal, name);
}

static void record_text(const uint16_t *text)
{
    text_append(&journal, "\t");
    text_append_utf16(&journal, text);
}

static void record_number(long long number)
{
    char text[32];
    snprintf(text, sizeof(text), "\t%lld", number);
    text_append(&journal, text);
}

static void record_end(void)
{
    text_append(&journal, "\n");
}

void SendUIStatusChange(uint8_t status)
{
    record_name("SendUIStatusChange");
    record_number(status);
    record_end();
}

void SendMessageReply(const uint16_t *guid, int32_t reply_event, const uint16_t *para)
{
    record_name("SendMessageReply");
    record_text(guid);
    record_number(reply_event);
    record_text(para);
    record_end();
}

void SendClipboardReply(int32_t reply_event, const uint16_t *para)
{
    record_name("SendClipboardReply");
    record_number(reply_event);
    record_text(para);
    record_end();
}

void SendDocReply(int32_t reply_event, const uint16_t *para)
{
    record_name("SendDocReply");
    record_number(reply_event);
    record_text(para);
    record_end();
}

void SendOpenHicenter(const uint16_t *para)
{
    record_name("SendOpenHicenter");
    record_text(para);
    record_end();
}

void SendToolsReply(int32_t reply_event, const uint16_t *para)
{
    record_name("SendToolsReply");
    record_number(reply_event);
    record_text(para);
    record_end();
}

void SendRefreshMessageRequire(void)
{
    record_name("SendRefreshMessageRequire");
    record_end();
}

void SendUICloseTips(const uint16_t *guid)
{
    record_name("SendUICloseTips");
    record_text(guid);
    record_end();
}

void SendUIClosePhoneTips(const uint16_t *app_name)
{
    record_name("SendUIClosePhoneTips");
    record_text(app_name);
    record_end();
}

void SendUISelectPhoneTips(const uint16_t *msg_key, int32_t msg_type)
{
    record_name("SendUISelectPhoneTips");
    record_text(msg_key);
    record_number(msg_type);
    record_end();
}

void SendSyncRequire(int32_t reply_event, const uint16_t *para)
{
    record_name("SendSyncRequire");
    record_number(reply_event);
    record_text(para);
    record_end();
}

uint8_t SendClipboardClear(void)
{
    record_name("SendClipboardClear");
    record_end();
    return 1;
}

/* UILayoutStatus_IPC: five menus of two one-byte flags (IsChoose, IsNew), packed. */
typedef struct __attribute__((packed))
{
    uint8_t flags[10];
} UILayoutStatus_IPC;

void SendUILayoutSync(UILayoutStatus_IPC status)
{
    record_name("SendUILayoutSync");
    for (int i = 0; i < 10; i++)
    {
        record_number(status.flags[i]);
    }
    record_end();
}

static void record_ansi(const char *text)
{
    text_append(&journal, "\t");
    text_append(&journal, text != NULL ? text : "");
}

void DataReport(const char *id, const char *msg)
{
    record_name("DataReport");
    record_ansi(id);
    record_ansi(msg);
    record_end();
}

void OpenSnipper(int32_t snipper_type)
{
    record_name("OpenSnipper");
    record_number(snipper_type);
    record_end();
}

void TransInit(void)
{
    record_name("TransInit");
    record_end();
}

void TransUninit(void)
{
    record_name("TransUninit");
    record_end();
}

typedef struct __attribute__((packed))
{
    int32_t width;
    int32_t height;
    int32_t interval_x;
    int32_t interval_y;
    float min;
    float max;
    uint8_t draw_line;
} ChartInfo;

/* No renderer here: no bitmap is drawn, and the caller checks for zero. */
void *GetPowerChartImage(const float *items, int32_t length, ChartInfo chart_info, int32_t *show_x, int32_t *show_y)
{
    record_name("GetPowerChartImage");
    record_number(length);
    record_end();
    return NULL;
}

/* No registry here: no value is found. */
uint8_t GetCurUserRegistValue(const uint16_t *path, const uint16_t *item, uint8_t *value, int32_t length)
{
    record_name("GetCurUserRegistValue");
    record_text(path);
    record_text(item);
    record_end();
    return 0;
}

void Log(int32_t level, const uint16_t *message)
{
    FILE *file = fopen("MessageCenterUI.log", "a");
    if (file == NULL)
    {
        return;
    }
    text_t line = { NULL, 0 };
    text_append_utf16(&line, message);
    fprintf(file, "%d %s\n", level, line.data != NULL ? line.data : "");
    free(line.data);
    fclose(file);
}

void StopLogger(void)
{
}
