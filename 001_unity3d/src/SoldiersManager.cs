/*
 * Unity component whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class SoldiersManager : MonoBehaviour {
    private void Start() {
    }
    
    private void Update() {
        
    }
}
