// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject in UnityEngine): the phone prints what it is
// asked, answers a payment question unpaid and closes on SetExitGame.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string javaName;

        internal AndroidJavaObject(string javaName, bool unused)
        {
            this.javaName = javaName;
        }

        // e.g. "[phone] currentActivity.ShowDefaultPopup(text)"; the phone's other answers are typed in at the start.
        public void Call(string methodName, params object[] args)
        {
            string[] parts = new string[args == null ? 0 : args.Length];
            for (int i = 0; i < parts.Length; i++)
                parts[i] = args[i] == null ? "null" : args[i].ToString();
            Engine.Log("[phone] " + javaName + "." + methodName + "(" + string.Join(", ", parts) + ")");
            if (methodName == "SetPurchaseQuestion")
                GameObject.Find("JavaManager").SendMessage("OnPurchaseCancelSendMessage");
            else if (methodName == "SetExitGame")
                Engine.Exited = true;
        }

        // For T = AndroidJavaObject: an object standing for that static field (e.g. currentActivity).
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(fieldName, false);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false)
        {
        }
    }
}
