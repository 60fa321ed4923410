/* Stand-in for Windows' iphlpapi.dll, built only off Windows as libiphlpapi.so: GetIfTable2 and
   FreeMibTable, giving this machine's interfaces in MIB_IF_TABLE2's layout, where only the fields
   that XenGuestLib reads are filled. */
#include <ifaddrs.h>
#include <linux/ethtool.h>
#include <linux/if_packet.h>
#include <linux/sockios.h>
#include <net/if.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>
#include <unistd.h>

#define ROW_SIZE 1352

static int packet(struct ifaddrs *a)
{
    return a->ifa_addr && a->ifa_addr->sa_family == AF_PACKET;
}

int GetIfTable2(unsigned char **table)
{
    struct ifaddrs *list, *a;
    unsigned int count = 0;
    if (getifaddrs(&list) != 0)
        return 1;
    for (a = list; a; a = a->ifa_next)
        count += packet(a);
    *table = calloc(1, 8 + count * ROW_SIZE);
    memcpy(*table, &count, 4);
    unsigned char *row = *table + 8;
    int fd = socket(AF_INET, SOCK_DGRAM, 0);
    for (a = list; a; a = a->ifa_next)
    {
        if (!packet(a))
            continue;
        struct sockaddr_ll *ll = (struct sockaddr_ll *)a->ifa_addr;
        unsigned int length = ll->sll_halen;
        struct { struct ethtool_perm_addr head; unsigned char data[32]; } perm = { { ETHTOOL_GPERMADDR, 32 } };
        struct ifreq req = { 0 };
        strncpy(req.ifr_name, a->ifa_name, IFNAMSIZ - 1);
        req.ifr_data = (void *)&perm;
        static const unsigned char zeros[32];
        // Where the kernel keeps no permanent address, the current one stands for it.
        if (ioctl(fd, SIOCETHTOOL, &req) != 0 || perm.head.size == 0 || memcmp(perm.data, zeros, perm.head.size) == 0)
            memcpy(perm.data, ll->sll_addr, perm.head.size = length);
        memcpy(row + 1056, &length, 4);
        memcpy(row + 1060, ll->sll_addr, length);
        memcpy(row + 1092, perm.data, perm.head.size);
        row += ROW_SIZE;
    }
    close(fd);
    freeifaddrs(list);
    return 0;
}

void FreeMibTable(void *table)
{
    free(table);
}
