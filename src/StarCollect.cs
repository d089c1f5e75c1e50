/*
 * Collects a star when a collider on a listed layer enters: hides it, spawns a particle effect,
 * counts it in the level's stars and plays a chime.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using PathologicalGames;

public class StarCollect : MonoBehaviour {

    public LayerMask layerMask;

    void OnTriggerEnter(Collider other){
        // mask | bit equals mask only when that layer's bit is already set.
        if((int)this.layerMask == ((int)this.layerMask | (1 << other.gameObject.layer))) {
            this.gameObject.SetActive(false);
            Singleton<StarManager>.Instance.MakeStar(transform.position);
            Transform t = PoolManager.Pools["Particles"].Spawn("StarCollect");
            t.position = this.transform.position;
            Singleton<LevelManager>.Instance.levelStars++;

            if (MasterAudio.Instance != null) {
                MasterAudio.PlaySound("CelestaUp");
            }
        }

    }

}
