using System;
using UnityEngine;

/// <summary>
/// Stand-in for the app store's cash-shop purchases: it answers unpaid, so nothing is granted. Only
/// a test's own call may set it paid.
/// </summary>
public static class Store
{
    public static bool paid { get; private set; }

    public static void SetPaidForTest(bool value)
    {
        paid = value;
    }

    public static void Purchase(string product, Action grant)
    {
        if (!paid)
        {
            Debug.Log("Store: " + product + " was not paid for");
            return;
        }
        Debug.Log("Store: " + product + " paid");
        grant();
    }
}
