/*
 * Holds a fixed byte payload as three private static pieces (a Base64-decoded byte array, an
 * integer ordering array and an integer key) and exposes them only through Data. Each call to Data
 * passes all three, unchanged, to a shared helper and returns the byte array that helper produces.
 * Callers never touch the stored fields directly.
 */
using UnityEngine;
using UnityEngine.Purchasing.Security;
using System;

namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// The runtime decodes this once, when the class's static fields are initialized and before
        /// Data can first run; no shown code writes to it afterwards.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("Eb1zvcw2Ojo+PjsLWQowCzI9OG5ZV14bSE9aVV9aSV8bT15JVkgbWjSmBsgQchMh88X1joI14mUn7fAGNj0yEb1zvcw2Ojo+Pjs4uTo6O2cLuT+AC7k4mJs4OTo5OTo5CzY9MrAisuXCcFfOPJAZCznTIwXDazLouTo7PTIRvXO9zFhfPjoLuskLET3iDUT6vG7inKKCCXnA4+5KpUWaaRtUXRtPU14bT1NeVRtaS0tXUlha+1gITMwBPBdt0OE0GjXhgUgidI5LV14beF5JT1JdUlhaT1JUVRt6TvIiSc5mNe5EZKDJHjiBbrR2ZjbKjCCGqHkfKRH8NCaNdqdlWPNwuywzED06Pj48OTotJVNPT0tIARQUTAsqPThuPzEoMXpLS1deG3JVWBUKS1deG2lUVE8beHoLJSw2Cw0LDwkzZQu5Oio9OG4mGz+5OjMLuTo/C1deG3JVWBUKHQsfPThuPzAoJnpLCA1hC1kKMAsyPThuPz0oOW5oCihpXldSWlVYXhtUVRtPU1JIG1heSRcbWF5JT1JdUlhaT14bS1RXUlhCXw4YLnAuYiaIr8zNp6X0a4H6Y2uQmEqpfGhu+pQUeojDwNhL9t2Yd0R6k6PC6vFdpx9QKuuYgN8gEfgkDgkKDwsIDWEsNggOCwkLAgkKDwtBC7k6TQs1PThuJjQ6OsQ/Pzg5OklaWE9SWF4bSE9aT15WXlVPSBULPz0oOW5oCigLKj04bj8xKDF6S0ty402kCC9emkyv8hY5ODo7Opi5OpPnRRkO8R7u4jTtUO+ZHxgqzJqXBh1cG7EIUcw2ufTl0JgUwmhRYF8tCy89OG4/OCg2ektLV14baVRUTyS+uL4gogZ8DMmSoHu1F++KqynjFAu6+D0zED06Pj48OTkLuo0huoi7LxDrUnyvTTLFz1C2FXudzHx2RD04biY1Py0/LxDrUnyvTTLFz1C2rqVBN598sGDvLQwI8P80dvUvUuokquAlfGvQPtZlQr8W0A2ZbHdu1xt4egu5OhkLNj0yEb1zvcw2Ojo6T1NUSVJPQgotCy89OG4/OCg2eksNoncWQ4zWt6DnyEygyU3pTAt0+lJdUlhaT1JUVRt6Tk9TVElST0IKG1pVXxtYXklPUl1SWFpPUlRVG0uKC2PXYT8Jt1OItCblXkjEXGVeh1VfG1hUVV9ST1JUVUgbVF0bTkheYpw+Mkcse20qJU/ojLAYAHyY7lS0SLpb/SBgMhSpicN/c8tbA6Uuzj47OLk6NDsLuToxObk6OjvfqpIyTEwVWktLV14VWFRWFFpLS1deWFqOAZbPNDU7qTCKGi0VT+4HNuBZLYXPSKDV6V808EJ0D+OZBcJDxFDzfkUkd1BrrXqy/09ZMCu4erwIsbodCx89OG4/MCgmektLV14beF5JT1y0M48bzPCXFxtUS40EOgu3jHj0QhtaSEhOVl5IG1pYWF5LT1pVWF4f2dDqjEvkNH7aHPHKVkPW3I4sLD0LND04biYoOjrEPz4LODo6xAsmT1JdUlhaT14bWUIbWlVCG0taSU8810YCuLBoG+gD/4qEoXQxUMQQxxV7ncx8dkQzZQskPThuJhg/Iwsta5Gx7uHfx+syPAyLTk4a");
        /// <summary>
        /// Passed alongside data and key on every call, and never modified here.
        /// </summary>
        private static int[] order = new int[] { 1,42,22,47,42,16,34,58,41,57,42,19,59,35,57,34,33,47,41,38,44,44,24,47,58,28,46,58,58,54,56,59,49,37,49,56,41,49,56,49,48,56,45,46,46,52,55,57,56,57,50,58,52,55,56,55,56,57,58,59,60 };
        private static int key = 59;

        /// <summary>
        /// Nothing is cached here: each call repeats the helper call on the same stored inputs.
        /// </summary>
        public static byte[] Data()
        {
        	return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
