/*
 * Buffers serialized action strings and returns deserialized actions one at a time. Each string is
 * an XML document, either an actions wrapper around ActionSerializer elements or a single one;
 * Dequeue keeps a reader open on the current string across calls.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrassInternals {
	public class ActionQueue {
		System.Xml.XmlReader reader;
		private Queue<string> serializedActions = new Queue<string> ();
		XmlSerializer actionSerializer = new XmlSerializer (typeof(ActionSerializer));
	
		public ActionQueue () {}

		public Action Dequeue () {

			if (reader == null) {
				if (serializedActions.Count > 0) {
					reader = System.Xml.XmlReader.Create (new System.IO.StringReader( serializedActions.Dequeue ()));
					if (reader.IsStartElement ("actions")) {
						reader.ReadStartElement ("actions");
					}
				} else {
					return null; // No more actions.
				}
			}

			// Once the reader no longer sits on an ActionSerializer, the string is spent: close it
			// and move to the next, returning null when none remain.
			if (reader.IsStartElement ("ActionSerializer")) {
				var a = (ActionSerializer)actionSerializer.Deserialize (reader);
				return (Action)a;
			}

			reader.Close();
			reader = null;
			return Dequeue ();
		}

		public void Enqueue (string serializedAction){
			serializedActions.Enqueue (serializedAction);
		}

		public void Clear() {
			serializedActions.Clear ();
			if (reader != null) {
				reader.Close ();
				reader = null;
			}
		}
	}
}
