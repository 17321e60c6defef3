using UnityEngine;
using System.Collections.Generic;

namespace DogCommon {
	/*
 * 	I created this class that holds all of the attributes of an Mob and inherits MonoBehaviour
 * so as to be able to hold more global information in a serializable form for use later on.
 */
	public class AttributableScript : MonoBehaviour {
		
		
		/// <summary>
		/// This holds the same data as Attributable, but on a MonoBehaviour. The dictionary is not
		/// serialized by Unity.
		/// </summary>
		public Dictionary<string,float> attributes;
		
		public AttributableScript () {
			attributes = new Dictionary<string, float>();
		}
		
		public void set(string s, float a){
			if(attributes.ContainsKey(s)){
				attributes[s] = a;
			}else{
				attributes.Add(s,a);
			}
		}
		
		public float get(string s) {
			// A missing key reads as 0.
			if(!attributes.ContainsKey(s))return 0;
			return attributes[s];
		}
		
		public string save(){
			string save = string.Empty;
			foreach (KeyValuePair<string, float> a in attributes) {
				// Floats are written with the current culture, so load must run under the same
				// culture.
				save+="["+a.Key+":"+a.Value+"]\n";
			}
			return save;
			
		}
		
		public void load(string s) {
			string[] kvs = s.Split(new char[]{'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string kvp in kvs) {
				// A line without ':' throws, and a value that fails to parse throws
				// FormatException.
				string[] a = kvp.Split(':');
				string key = a[0].Replace("[",string.Empty);
				float val = float.Parse(a[1].Replace("]",string.Empty));
				this.set(key , val);
			}
		}
		
	}
	
}
