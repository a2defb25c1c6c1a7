/*
 * A bridge component that holds only a public is_stand flag.
 */
using UnityEngine;

public class Bridge : MonoBehaviour
{
    public bool is_stand;
}
