/*
 * Stand-in for the Windows, C runtime and native-half functions that Module1's calls reach
 * (Windows and the module's native half cannot be had here). Module1.dll.config maps
 * KERNEL32.dll, MSVCR100.dll and Module1Native.dll to this library under Mono.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* Pointers are kept encoded with a value of this process: its address varies from run to run. */
static const char pointer_key;

void *EncodePointer(void *ptr)
{
    return (void *)((uintptr_t)ptr ^ (uintptr_t)&pointer_key);
}

void *DecodePointer(void *ptr)
{
    return EncodePointer(ptr);
}

/* A logical right shift of a 64-bit value by a count taken modulo 32. */
uint64_t Int64ShrlMod32(uint64_t value, uint32_t shift)
{
    return value >> (shift & 31);
}

/* The C runtime's shutdown without exiting: its streams are flushed. */
void _cexit(void)
{
    fflush(NULL);
}

/* The native half's string: a block whose first slot holds its UTF-16 characters. */
typedef struct {
    uint16_t *chars;
} CoreString;

CoreString *ConstructString(CoreString *string, const uint16_t *text)
{
    size_t length = 0;
    while (text[length] != 0)
        length++;
    string->chars = malloc((length + 1) * sizeof(uint16_t));
    memcpy(string->chars, text, (length + 1) * sizeof(uint16_t));
    return string;
}

const uint16_t *StringChars(CoreString *string)
{
    return string->chars;
}

void DestroyString(CoreString *string)
{
    free(string->chars);
    string->chars = NULL;
}
