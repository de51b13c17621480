// The main menu scene, built by the example host.
using UnityEngine;

public static class MainMenu
{
    public static void Build()
    {
        Parts.Loading();
    }
}
