// Stand-in for the RPG kit's GlobalConditionC: the switch that freezes every character.
using UnityEngine;

public class GlobalConditionC : MonoBehaviour
{
    public static bool freezeAll;
}
