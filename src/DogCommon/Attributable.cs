/*
 * Keeps named float attributes in a dictionary and turns them into text and back, one
 * "[key:value]" entry per line; load reads the form that save writes, adding new keys or
 * overwriting existing ones.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DogCommon {
	public class Attributable {
		
		public Dictionary<string,float> attributes;
		
		public Attributable () {
			attributes = new Dictionary<string, float>();
		}
		
		public void set(string s, float a){
			if(!attributes.ContainsKey(s)){
				attributes.Add(s,a);
			}else{
				attributes[s] = a;
			}
		}
		
		public float get(string s) {
			// A missing key reads as 0 rather than throwing.
			if(!attributes.ContainsKey(s))return 0;
			return attributes[s];
		}
		
		public string save(){
			string save = string.Empty;
			foreach (KeyValuePair<string, float> a in attributes) {
				save+="["+a.Key+":"+a.Value+"]\n";
			}
			return save;
			
		}
		
		public void load(string s) {
			// Blank lines are skipped; each remaining line must contain a colon, or a[1] throws.
			string[] kvs = s.Split(new char[]{'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string kvp in kvs) {
				string[] a = kvp.Split(':');
				string key = a[0].Replace("[",string.Empty);
				float val = float.Parse(a[1].Replace("]",string.Empty));
				this.set(key , val);
			}
		}
		
		public virtual void Start() {
			
		}
		
		public virtual void Update() {
			
		}
		
	}
	
}
