// Stand-in for the car-physics kit: the controllers are components that are turned on and off; they
// drive nothing here.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {}
public class RCCAICarController : MonoBehaviour {}
