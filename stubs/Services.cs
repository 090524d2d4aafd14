/*
 * Stand-in for the Firebase SDK (app dependencies, analytics, realtime database) and the Facebook
 * SDK. Analytics events are recorded and printed; the database keeps a real tree in memory;
 * Facebook initialization calls back at once and app activations are counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavailableMissing, UnavailablePermission, UnavailableUpdaterequired, UnavailableUpdating, UnavailableOther }
	public static class FirebaseApp
	{
		public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
		public static Task<DependencyStatus> FixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
	}
}

namespace Firebase.Analytics
{
	public class Parameter
	{
		public string name, value;
		public Parameter(string name, string value) { this.name = name; this.value = value; }
	}
	public static class FirebaseAnalytics
	{
		public const string EventSelectContent = "select_content";
		public const string ParameterItemId = "item_id";
		public const string ParameterItemName = "item_name";
		public static List<KeyValuePair<string, Parameter[]>> events = new List<KeyValuePair<string, Parameter[]>>();
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			events.Add(new KeyValuePair<string, Parameter[]>(name, parameters));
			Console.WriteLine("Firebase event " + name + " " + string.Join(", ", parameters.Select(p => p.name + "=" + p.value)));
		}
		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}
	}
}

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		public static FirebaseDatabase DefaultInstance = new FirebaseDatabase();
		public Dictionary<string, object> tree = new Dictionary<string, object>();
		public DatabaseReference RootReference { get { return new DatabaseReference(this, new string[0]); } }
	}
	public class DatabaseReference
	{
		readonly FirebaseDatabase db;
		readonly string[] path;
		internal DatabaseReference(FirebaseDatabase db, string[] path) { this.db = db; this.path = path; }
		public string Key { get { return path.LastOrDefault(); } }
		public DatabaseReference Child(string child) { return new DatabaseReference(db, path.Concat(child.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)).ToArray()); }
		public DatabaseReference Push() { return Child(Guid.NewGuid().ToString("N")); }
		// Each key is a path below this reference; the value is set there, making the nodes on the way.
		public Task UpdateChildrenAsync(IDictionary<string, object> update)
		{
			foreach (KeyValuePair<string, object> pair in update) {
				string[] full = Child(pair.Key).path;
				Dictionary<string, object> node = db.tree;
				foreach (string part in full.Take(full.Length - 1)) {
					object next;
					if (!node.TryGetValue(part, out next) || !(next is Dictionary<string, object>)) node[part] = next = new Dictionary<string, object>();
					node = (Dictionary<string, object>)next;
				}
				node[full.Last()] = pair.Value;
			}
			return Task.CompletedTask;
		}
	}
}

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public static class FB
	{
		public static bool IsInitialized { get; internal set; }
		public static int activations;
		public static void Init(InitDelegate onInit, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			onInit();
		}
		public static void ActivateApp() { activations++; }
	}
}
