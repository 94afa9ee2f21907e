/*
 * Forwards a popup request, tagged with one stored app id, to BeldeVik SDK.ShowPopup.
 */
using System;
using UnityEngine;
using BeldeVik;

public static class BRAVERIABinding
{
    static String braveriaAppId = "YOUR_APP_ID";

    public static String BRAVERIA_LEVEL_COUNTER = "BRAVERIA_LEVEL_COUNTER";

    public static void ShowPopup()
    {
        SDK.ShowPopup(braveriaAppId);
    }
}
