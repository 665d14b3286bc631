/*
 * Entry point that ends the process at once with exit code 0.
 */
using System;

namespace lib {
    internal class dummy {
        private static void Main(string[] args) {
            Environment.Exit(0);
        }
    }
}
