public static class Core { public static void printMemoryStats() {} }
