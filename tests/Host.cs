// Does the Unity host's part for the tests: a fresh scene per test, fields set as the inspector
// would, and frames run as Unity runs them. The engine's statics are shared, so tests run one at a time.
using System.Reflection;
using elbeRo.StateMachine;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class Host
    {
        protected Host()
        {
            SceneManager.LoadScene("Test");
            PlayerPrefs.DeleteAll();
        }

        /// <summary>A GameObject holding a state; add its actions, then call Frame.</summary>
        protected static GameObject NewState(string name = "State")
        {
            var owner = new GameObject(name);
            owner.AddComponent<State>();
            return owner;
        }

        protected static BoxCollider2D Box(string name, float x, float y, float z = 0, int layer = 0, float width = 1, float height = 1)
        {
            var box = new GameObject(name) { layer = layer };
            box.transform.position = new Vector3(x, y, z);
            var collider = box.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(width, height);
            return collider;
        }

        /// <summary>One frame; the first also starts the state, which enters its actions.</summary>
        protected static void Frame(GameObject owner, bool first = false)
        {
            if (first)
                owner.SendMessage("Start");
            owner.SendMessage("Update");
            owner.SendMessage("LateUpdate");
        }

        /// <summary>The fields are set, then each serialized GameObject, Transform or component field
        /// still empty gets a child of its own, as the scene holds it; a GameObject child is a button
        /// with a collider.</summary>
        protected static T Wire<T>(T component, params (string field, object value)[] fields) where T : Component
        {
            foreach (var (field, value) in fields)
                Set(component, field, value);
            for (System.Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    bool isObject = field.FieldType == typeof(GameObject);
                    bool isComponent = typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract;
                    if (!field.IsDefined(typeof(SerializeField)) || field.GetValue(component) as Object || !(isObject || isComponent))
                        continue;
                    var child = new GameObject(field.Name);
                    child.transform.parent = component.transform;
                    child.AddComponent<Collider>();
                    field.SetValue(component, isObject ? child : field.FieldType == typeof(Transform) ? child.transform : child.AddComponent(field.FieldType));
                }
            return component;
        }

        protected static void Set(Object target, string path, object value) =>
            new SerializedObject(target).FindProperty(path).boxedValue = value;

        /// <summary>An asset with its serialized fields set, enabled afterwards as Unity does on load.</summary>
        protected static T Asset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            foreach (var (field, value) in fields)
                Set(asset, field, value);
            typeof(ScriptableObject).GetMethod("Enable", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(asset, null);
            return asset;
        }

        protected static object Get(Object target, string path) =>
            new SerializedObject(target).FindProperty(path).boxedValue;
    }
}
