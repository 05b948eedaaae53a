// Stand-in for the Unity IAP store (UnityEngine.Purchasing), not the real SDK.
// The host gives the listing; only a test's own code sets paysForTest.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        // Product id -> price and currency. A product not listed is not available to purchase.
        public static Dictionary<string, ProductMetadata> listing = new Dictionary<string, ProductMetadata>();

        // False: every purchase is declined. Only a test's own code may set it.
        public static bool paysForTest;
    }
}
