/* Stand-in for user32.dll's keybd_event, Windows' keyboard input: it presses no key, it prints the
   key code and whether it went down or up. Built as libuser32.so, which Mono loads for "user32.dll". */
#include <stdint.h>
#include <stdio.h>

#define KEYEVENTF_KEYUP 0x0002

void keybd_event(unsigned char vk, unsigned char scan, unsigned int flags, uintptr_t extra)
{
    printf("user32 keybd_event key=0x%02X %s\n", vk, (flags & KEYEVENTF_KEYUP) ? "up" : "down");
    fflush(stdout);
}
