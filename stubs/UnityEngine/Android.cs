// Stand-in for Unity's engine: the Android Java bridge. The device side is played here: each call is logged,
// "Exit" quits, "Pay" answers unpaid by sending its callback "Failed" to the named object.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        protected readonly string className;

        // No Java reference is held here, so there is nothing to release.
        public void Dispose()
        {
        }

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject.Call " + methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "Exit")
            {
                Application.Quit();
            }
            else if (methodName == "Pay" && args.Length >= 3)
            {
                GameObject target = GameObject.Find((string)args[1]);
                if (target != null)
                    target.SendMessage((string)args[2], "Failed");
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        // Every static field reads as an object standing for the activity.
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            // Any other type reads as its default here, where Unity would read the Java field's
            // value.
            return default(T);
        }
    }
}
