/*
 * Declares an empty class that holds no members or state.
 */
using UnityEngine;

public class GlobalValue
{
}
