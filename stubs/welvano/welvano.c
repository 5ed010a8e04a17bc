/* Stand-in for the native library welvano (see README.md): CPU-sampling switches, screen shots and
   hardware counters, written to files under the paths the library is given. */
#include <stdio.h>
#include <string.h>
#include <time.h>

static int auto_cpu, cpu_mode = -1, unmasked = -1, width, height, drawn, shots, hw_mask, hw_rows;
static int event_ids[5];
static char data_path[1024];
static FILE *hw_file;
static int hw_flush = 1;
static char state[256];

void AutoProfileCPU(int on) { auto_cpu = on; }

void WinProfileCPU(int mode) { cpu_mode = mode; }

/* Keeps how many samples are let through (mask byte 0). */
void SetSampleMask(const unsigned char *mask, int length)
{
    unmasked = 0;
    for (int i = 0; i < length; i++) unmasked += mask[i] == 0;
}

void Setups(int w, int h, int fc, int frameToCopy, int frameToWrite, const char *path)
{
    width = w; height = h;
    snprintf(data_path, sizeof data_path, "%s", path);
}

int SupportFeature(const char *feature) { return !strcmp(feature, "ScreenshotSuccess") || !strcmp(feature, "EventId"); }

void SetEventId(int a, int b, int c, int d, int e) { int ids[5] = {a, b, c, d, e}; memcpy(event_ids, ids, sizeof ids); }

void NativeInit(void) { drawn = 0; }
void BeginDraw(void) { }
void EndDraw(void) { drawn++; }

/* A shot is a PGM image of the screen size (blank: nothing is rendered) at <data path><fileName>.pgm. */
static void shot_path(char *out, size_t n, const char *fileName) { snprintf(out, n, "%s%s.pgm", data_path, fileName); }

void Screenshot(const char *fileName)
{
    char p[1200];
    shot_path(p, sizeof p, fileName);
    FILE *f = fopen(p, "wb");
    if (!f) return;
    fprintf(f, "P2\n%d %d\n255\n0\n", width, height);
    fclose(f);
    shots++;
}

int ScreenshotSuccess(const char *fileName)
{
    char p[1200];
    shot_path(p, sizeof p, fileName);
    FILE *f = fopen(p, "rb");
    if (f) fclose(f);
    return f != NULL;
}

/* Counters: bit 0 the process CPU time (ms), bit 1 its resident memory (KiB, Linux). */
int HardwareInit(const char *idmapPath, const char *frameinfoPath, int flushInterval)
{
    FILE *m = fopen(idmapPath, "w");
    if (!m) return -1;
    fputs("1,cpu_ms\n2,rss_kb\n", m);
    fclose(m);
    hw_file = fopen(frameinfoPath, "w");
    hw_flush = flushInterval > 0 ? flushInterval : 1;
    hw_rows = 0;
    return hw_file ? 0 : -1;
}

int HardwareCheckAndWrite(int frame, int mask)
{
    if (!hw_file) return -1;
    hw_mask = mask;
    fprintf(hw_file, "%d", frame);
    if (mask & 1) fprintf(hw_file, ",%ld", (long)(clock() * 1000 / CLOCKS_PER_SEC));
    if (mask & 2) {
        long pages = 0, rss = 0;
        FILE *s = fopen("/proc/self/statm", "r");
        if (s) { if (fscanf(s, "%ld %ld", &pages, &rss) != 2) rss = 0; fclose(s); }
        fprintf(hw_file, ",%ld", rss * 4);
    }
    fputc('\n', hw_file);
    if (++hw_rows % hw_flush == 0) fflush(hw_file);
    return 0;
}

int HardwareStop(void)
{
    if (!hw_file) return -1;
    fclose(hw_file);
    hw_file = NULL;
    return hw_rows;
}

/* What the library was told, for the host to print. */
const char *WelvanoState(void)
{
    snprintf(state, sizeof state, "auto=%d mode=%d unmasked=%d shots=%d drawn=%d hardware_rows=%d event_ids=%d",
             auto_cpu, cpu_mode, unmasked, shots, drawn, hw_rows, event_ids[0]);
    return state;
}
