using UnityEngine;

// The player's control: the hunter and the soldier switch it off and on.
public class Gorrila : MonoBehaviour
{
}
