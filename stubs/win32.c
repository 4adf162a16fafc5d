/* Stand-in for the kernel32, imm32 and advapi32 calls of Win32.cs and Utility.cs when the
   program runs off Windows. All it writes lives under $WIN32_ROOT, or the current folder. */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>
#include <iconv.h>
#include <sys/stat.h>

static const char *root(void)
{
	const char *r = getenv("WIN32_ROOT");
	return r ? r : ".";
}

static __thread void *disabled;

int Wow64DisableWow64FsRedirection(void **old)
{
	*old = disabled;
	disabled = (void *)1;
	return 1;
}

int Wow64RevertWow64FsRedirection(void *old)
{
	disabled = old;
	return 1;
}

int ImmInstallIME(const char *file, const char *layout)
{
	char path[4096];
	FILE *f = fopen(file, "rb");
	if (!f)
		return 0;
	fclose(f);
	snprintf(path, sizeof path, "%s/layouts", root());
	if (!(f = fopen(path, "a")))
		return 0;
	fprintf(f, "%s\t%s\n", layout, file);
	fclose(f);
	return 1;
}

int RegCreateKeyEx(uint32_t hive, const char *subkey, int reserved, const char *cls, int options,
	int sam, void *security, uintptr_t *result, int *disposition)
{
	struct stat st;
	char *key = malloc(4096), *p;
	snprintf(key, 4096, "%s/%x/%s", root(), hive, subkey);
	for (p = key; *p; p++)
		if (*p == '\\')
			*p = '/';
	*disposition = stat(key, &st) == 0 ? 2 : 1;
	for (p = key + 1; *p; p++)
		if (*p == '/') {
			*p = '\0';
			mkdir(key, 0755);
			*p = '/';
		}
	mkdir(key, 0755);
	*result = (uintptr_t)key;
	return 0;
}

int RegSetValueEx(uintptr_t key, const uint16_t *name, int reserved, int type, const char *data, int size)
{
	char path[4096], *in = (char *)name, *out;
	FILE *f;
	size_t n = 0, left;
	iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
	while (name[n])
		n++;
	n *= 2;
	out = path + snprintf(path, sizeof path, "%s/", (const char *)key);
	left = path + sizeof path - 1 - out;
	iconv(cd, &in, &n, &out, &left);
	iconv_close(cd);
	*out = '\0';
	if (!(f = fopen(path, "wb")))
		return 1;
	n = fwrite(data, 1, size, f);
	return fclose(f) != 0 || n != (size_t)size;
}

int RegCloseKey(uintptr_t key)
{
	free((void *)key);
	return 0;
}
