/*
 * Empty component; Start and Update do nothing when Unity calls them.
 */
using UnityEngine;

public class sample_controll_input_update : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
