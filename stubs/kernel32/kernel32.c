/* Stand-in for the Windows host's kernel32.dll: the six calls that NativeLoader makes, for a
 * Linux process. The processor is reported as the x64 (or, in a 32-bit process, x86) Windows
 * that the barcode worker is built for; LoadLibrary is dlopen; an absent ini file gives the
 * default value, as on Windows. Strings are the process's 8-bit (UTF-8) strings. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

typedef struct {
	unsigned short processorArchitecture, reserved;
	unsigned int pageSize;
	void *minimumApplicationAddress, *maximumApplicationAddress;
	uintptr_t activeProcessorMask;
	unsigned int numberOfProcessors, processorType, allocationGranularity;
	unsigned short processorLevel, processorRevision;
} SystemInfo;

/* Copies text into a buffer of size characters; gives the length copied, or the size needed. */
static unsigned int copy(const char *text, char *buffer, unsigned int size)
{
	size_t length = strlen(text);
	if (length >= size)
		return (unsigned int)length + 1;
	memcpy(buffer, text, length + 1);
	return (unsigned int)length;
}

void GetNativeSystemInfo(SystemInfo *info)
{
	long processors = sysconf(_SC_NPROCESSORS_ONLN);
	memset(info, 0, sizeof *info);
	info->processorArchitecture = sizeof(void *) == 8 ? 9 : 0;
	info->processorType = sizeof(void *) == 8 ? 8664 : 586;
	info->pageSize = (unsigned int)sysconf(_SC_PAGESIZE);
	info->minimumApplicationAddress = (void *)0x10000;
	info->maximumApplicationAddress = (void *)(UINTPTR_MAX >> (sizeof(void *) == 8 ? 17 : 1));
	info->numberOfProcessors = (unsigned int)processors;
	info->activeProcessorMask = processors >= (long)(8 * sizeof(uintptr_t)) ? UINTPTR_MAX : ((uintptr_t)1 << processors) - 1;
	info->allocationGranularity = 65536;
}

void *LoadLibrary(const char *fileName)
{
	return dlopen(fileName, RTLD_NOW);
}

/* The process's own executable; other modules are not looked up. */
unsigned int GetModuleFileName(void *module, char *fileName, unsigned int size)
{
	char path[4096];
	ssize_t length;
	if (module != NULL || size == 0 || (length = readlink("/proc/self/exe", path, sizeof path - 1)) < 0)
		return 0;
	path[length] = 0;
	strncpy(fileName, path, size - 1);
	fileName[size - 1] = 0;
	return (unsigned int)strlen(fileName);
}

unsigned int GetPrivateProfileString(const char *section, const char *key, const char *defaultValue,
	char *value, unsigned int size, const char *fileName)
{
	char line[1024], found[1024];
	const char *result = defaultValue ? defaultValue : "";
	int inSection = 0;
	FILE *file = fopen(fileName, "r");
	while (file && fgets(line, sizeof line, file)) {
		char *end = line + strcspn(line, "\r\n"), *equals;
		*end = 0;
		if (line[0] == '[') {
			inSection = strlen(line) == strlen(section) + 2 && strncasecmp(line + 1, section, strlen(section)) == 0 && end[-1] == ']';
		} else if (inSection && (equals = strchr(line, '=')) != NULL) {
			*equals = 0;
			if (strcasecmp(line, key) == 0) {
				strcpy(found, equals + 1);
				result = found;
				break;
			}
		}
	}
	if (file)
		fclose(file);
	if (size == 0)
		return 0;
	strncpy(value, result, size - 1);
	value[size - 1] = 0;
	return (unsigned int)strlen(value);
}

/* Linux has no short 8.3 names: the long path is the path itself. */
unsigned int GetLongPathName(const char *shortPath, char *longPath, unsigned int size)
{
	return copy(shortPath, longPath, size);
}

/* The host has no Windows directory; the file system's root stands for it. */
unsigned int GetWindowsDirectory(char *buffer, unsigned int size)
{
	return copy("/", buffer, size);
}
