// Stand-in for the community Messenger script: listeners register for a message type, and a message,
// once made, calls "_" + its name on every live listener of its type (with the message as argument
// where the method takes one; a returned IEnumerator runs as a coroutine, as SendMessage would).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Message {
	public string type;
	public string name;

	public Message(string type, string name) {
		this.type = type;
		this.name = name;
	}

	/// <summary>Delivers the message; each message class calls it once its fields are set.</summary>
	protected void Send() {
		Messenger.instance.Send(this);
	}
}

public class Messenger {
	public static readonly Messenger instance = new Messenger();
	readonly Dictionary<string, List<MonoBehaviour>> listeners = new Dictionary<string, List<MonoBehaviour>>();

	public void Listen(string type, MonoBehaviour listener) {
		if (!listeners.ContainsKey(type)) listeners[type] = new List<MonoBehaviour>();
		if (!listeners[type].Contains(listener)) listeners[type].Add(listener);
	}

	public void Send(Message msg) {
		if (!listeners.ContainsKey(msg.type)) return;
		listeners[msg.type].RemoveAll(l => !l);
		foreach (MonoBehaviour listener in listeners[msg.type].ToList()) {
			MethodInfo method = listener.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.Name == "_" + msg.name && m.GetParameters().Length <= 1)
				.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
			if (method == null) continue;
			object result = method.Invoke(listener, method.GetParameters().Length == 1 ? new object[] { msg } : null);
			if (result is IEnumerator routine) listener.StartCoroutine(routine);
		}
	}
}
