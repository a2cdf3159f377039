/*
 * Empty animator state behaviour that adds no callbacks to its state.
 */
using UnityEngine;

public class BopBehaviour : StateMachineBehaviour {
}
