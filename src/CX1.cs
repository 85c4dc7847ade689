/*
 * Keeps one shared instance with the entered serial and licence flag; DX17 checks that serial
 * through AX1.AX2.AX5.
 */
using System;

namespace GalriRex
{
    class CX1
    {
        public static CX1 CX2 = new CX1();
        public bool licState = false;
        public string serialN = "";

        public bool DX17()
        {
            return AX1.AX2.AX5(serialN);
        }
    }
}
