/*
 * Delays the appearance of an effect: Awake hides the direct children and sets the object to be
 * destroyed after life milliseconds. Once more than start milliseconds have passed in Update, the
 * whole hierarchy is activated. Example: 2000 and 5000 show it after about 2 s and remove it at 5
 * s.
 */
using UnityEngine;

public class setTime : MonoBehaviour {
public float start = 2000;
public float life= 5000;
float startHao=0;
float delayTime = 0;
float lifeHao = 0;
bool b = true;
void Awake(){
	startHao = start/1000;
	lifeHao = life/1000;
	Destroy(this.gameObject,lifeHao);
	foreach(Transform target in this.gameObject.transform){
		target.gameObject.SetActiveRecursively(false);
		}
	}
	// Update is called once per frame
	void Update () {
	delayTime += Time.deltaTime;
	if(delayTime>startHao && b ){
		b=false;	
		this.gameObject.SetActiveRecursively(true);
		}
	}
}
