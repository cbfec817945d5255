/*
 * A stand-in for COM's CoCreateInstance and for the IC-card reader's ActiveX control, with one
 * card in its field. The control and the USB reader are a device and its driver that can't be
 * had off Windows; this lets the interop assembly's own declarations (CLSID, IIDs, method order,
 * BSTR marshalling) run for real. Mono loads it as libole32.so from LD_LIBRARY_PATH.
 *
 * The card: a 4-byte serial and 16 sectors (area 0-15), each with three 16-byte data blocks, a
 * key A and a key B. A new card's data are all zero and both keys FFFFFFFFFFFF. keyA1B0 is 1 for
 * key A, 0 for key B; ctrlword is not interpreted. An empty serial or the card's own serial
 * addresses the card; another serial finds no card.
 *
 * Each call answers a plain text, a status number first:
 *   0  success
 *   1  no card answers (another serial, or the card was halted)
 *   2  key refused
 *   3  bad argument (area outside 0-15, keyA1B0 not 0 or 1, a key or data not hex of its length)
 * A card call that succeeds answers "0," and the card's serial in 8 upper-case hex digits;
 * piccreadex adds "," and the sector's 96 hex digits. pcdbeep and pcdlcddispfull answer "0" and
 * write what a person would hear or see to standard error; pcdgetdevicenumber answers "0," and
 * the reader's number.
 *
 * Build: gcc -shared -fPIC -o stubs/libole32.so stubs/ole32.c
 */
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef int32_t HRESULT;
typedef uint16_t *BSTR;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)
#define DEVICE_NUMBER "1"

static const GUID CLSID_IcCardReader = {0x05782014, 0x9FF7, 0x468C, {0xBE, 0x96, 0x8E, 0xDC, 0x73, 0x08, 0x42, 0x02}};
static const GUID IID_DIcCardReader = {0x4C9A620A, 0x9074, 0x47BC, {0x8B, 0xC0, 0x26, 0xFF, 0x9D, 0xFB, 0x1C, 0xD8}};
static const GUID IID_IUnknown = {0x00000000, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
static const GUID IID_IDispatch = {0x00020400, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};

typedef struct { uint8_t data[48], keya[6], keyb[6]; } Sector;
typedef struct {
    void **vtbl;
    uint32_t refs, serial;
    int halted;
    Sector sectors[16];
} Reader;

/* A BSTR's text in UTF-8, to be freed by the caller. */
static char *text(BSTR s)
{
    size_t in = s ? ((uint32_t *)s)[-1] : 0, out = in * 2 + 1;
    char *r = calloc(out, 1), *src = (char *)s, *dst = r;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    iconv(cd, &src, &in, &dst, &out);
    iconv_close(cd);
    return r;
}

/* A new BSTR from ASCII text, in a block from malloc that the caller's runtime frees. */
static BSTR bstr(const char *s)
{
    uint32_t n = strlen(s);
    uint32_t *block = malloc(4 + 2 * n + 2);
    BSTR r = (BSTR)(block + 1);
    *block = 2 * n;
    for (uint32_t i = 0; i <= n; i++)
        r[i] = (uint8_t)s[i];
    return r;
}

/* Reads exactly n bytes given as 2n hex digits; 0 when s is anything else. */
static int hex(BSTR s, uint8_t *b, size_t n)
{
    char *t = text(s);
    int ok = strlen(t) == 2 * n && strspn(t, "0123456789abcdefABCDEF") == 2 * n;
    for (size_t i = 0; ok && i < n; i++)
        sscanf(t + 2 * i, "%2hhx", &b[i]);
    free(t);
    return ok;
}

/* The answer to a card call: its status, then on success the serial and any data. */
static BSTR card(Reader *r, int status, const uint8_t *data)
{
    char s[112];
    int n = sprintf(s, "%d", status);
    if (status == 0)
        n += sprintf(s + n, ",%08X%s", r->serial, data ? "," : "");
    for (int i = 0; data && i < 48; i++)
        n += sprintf(s + n, "%02X", data[i]);
    return bstr(s);
}

/* What every card call checks: its arguments, that the card answers, then the key keyA1B0 names. */
static int sector(Reader *r, BSTR serial, short area, short keyA1B0, BSTR key, Sector **s)
{
    uint8_t k[6];
    char own[9], *t;
    int addressed;
    if (area < 0 || area > 15 || (keyA1B0 != 0 && keyA1B0 != 1) || !hex(key, k, 6))
        return 3;
    t = text(serial);
    sprintf(own, "%08X", r->serial);
    addressed = !*t || !strcasecmp(t, own);
    free(t);
    if (r->halted || !addressed)
        return 1;
    *s = &r->sectors[area];
    return memcmp(keyA1B0 ? (*s)->keya : (*s)->keyb, k, 6) ? 2 : 0;
}

static uint32_t add_ref(Reader *r)
{
    return __atomic_add_fetch(&r->refs, 1, __ATOMIC_SEQ_CST);
}

static HRESULT query_interface(Reader *r, const GUID *iid, void **out)
{
    if (memcmp(iid, &IID_IUnknown, 16) && memcmp(iid, &IID_IDispatch, 16) && memcmp(iid, &IID_DIcCardReader, 16)) {
        *out = NULL;
        return E_NOINTERFACE;
    }
    add_ref(r);
    *out = r;
    return 0;
}

static uint32_t release(Reader *r)
{
    uint32_t n = __atomic_sub_fetch(&r->refs, 1, __ATOMIC_SEQ_CST);
    if (n == 0)
        free(r);
    return n;
}

/* IDispatch's four slots: Mono calls the interface through its vtable instead. */
static HRESULT not_implemented(Reader *r)
{
    return E_NOTIMPL;
}

static BSTR piccwriteex(Reader *r, short ctrlword, BSTR serial, short area, short keyA1B0, BSTR picckey, BSTR piccdata0_2)
{
    uint8_t d[48];
    Sector *s;
    int status = hex(piccdata0_2, d, 48) ? sector(r, serial, area, keyA1B0, picckey, &s) : 3;
    if (status == 0)
        memcpy(s->data, d, 48);
    return card(r, status, NULL);
}

static BSTR picchalt(Reader *r)
{
    int status = r->halted ? 1 : 0;
    r->halted = 1;
    return card(r, status, NULL);
}

static BSTR piccchangesinglekey(Reader *r, short ctrlword, BSTR serial, short area, short keyA1B0, BSTR piccoldkey, BSTR piccnewkey)
{
    uint8_t k[6];
    Sector *s;
    int status = hex(piccnewkey, k, 6) ? sector(r, serial, area, keyA1B0, piccoldkey, &s) : 3;
    if (status == 0)
        memcpy(keyA1B0 ? s->keya : s->keyb, k, 6);
    return card(r, status, NULL);
}

/* piccdata is the sector's key block: key A, four access bytes (not enforced), key B. */
static BSTR piccchangesinglekeyex(Reader *r, short ctrlword, BSTR serial, short area, short keyA1B0, BSTR piccoldkey, BSTR piccdata)
{
    uint8_t b[16];
    Sector *s;
    int status = hex(piccdata, b, 16) ? sector(r, serial, area, keyA1B0, piccoldkey, &s) : 3;
    if (status == 0) {
        memcpy(s->keya, b, 6);
        memcpy(s->keyb, b + 10, 6);
    }
    return card(r, status, NULL);
}

static BSTR pcdbeep(Reader *r, int xms)
{
    fprintf(stderr, "beep %d ms\n", xms);
    return bstr("0");
}

static void about_box(Reader *r)
{
    fprintf(stderr, "IC-card reader stand-in: no device, one card in its field\n");
}

static BSTR piccreadex(Reader *r, short ctrlword, BSTR serial, short area, short keyA1B0, BSTR picckey)
{
    Sector *s;
    int status = sector(r, serial, area, keyA1B0, picckey, &s);
    return card(r, status, status == 0 ? s->data : NULL);
}

static BSTR pcdgetdevicenumber(Reader *r)
{
    return bstr("0," DEVICE_NUMBER);
}

static BSTR pcdlcddispfull(Reader *r, BSTR lcdstr)
{
    char *t = text(lcdstr);
    fprintf(stderr, "LCD: %s\n", t);
    free(t);
    return bstr("0");
}

/* IUnknown, IDispatch, then _DIcCardReader's methods in declaration order. */
static void *reader_vtbl[] = {
    query_interface, add_ref, release,
    not_implemented, not_implemented, not_implemented, not_implemented,
    piccwriteex, picchalt, piccchangesinglekey, piccchangesinglekeyex, pcdbeep,
    about_box, piccreadex, pcdgetdevicenumber, pcdlcddispfull,
};

/* Makes a new reader with a new card on it, for the reader control's CLSID alone. */
HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **out)
{
    HRESULT hr;
    Reader *r;
    *out = NULL;
    if (memcmp(clsid, &CLSID_IcCardReader, 16))
        return REGDB_E_CLASSNOTREG;
    r = calloc(1, sizeof *r);
    r->vtbl = reader_vtbl;
    r->refs = 1;
    r->serial = (uint32_t)(uintptr_t)r; /* the card's serial: where it lies in memory */
    for (int i = 0; i < 16; i++) {
        memset(r->sectors[i].keya, 0xFF, 6);
        memset(r->sectors[i].keyb, 0xFF, 6);
    }
    hr = query_interface(r, iid, out);
    release(r);
    return hr;
}
