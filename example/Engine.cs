using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the engine's part on the UnityEngine stand-in: each frame it sends Start to objects that
/// have not started, FixedUpdate and one physics step while time runs, then Update.
/// </summary>
public static class Engine
{
    public static int frame;
    private static int loads;
    private static readonly HashSet<GameObject> started = new HashSet<GameObject>();
    private static readonly HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

    // Called once a scene is built: its active objects are enabled, as on a load.
    public static void SceneLoaded()
    {
        loads++;
        started.Clear();
        inside.Clear();
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            go.SendMessage("OnEnable");
        }
    }

    // Sets a serialized field, as the editor does.
    public static T Set<T>(this T component, string field, object value) where T : Component
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .SetValue(component, value);
        return component;
    }

    public static void Frame()
    {
        frame++;
        int load = loads;
        GameObject[] objects = UnityEngine.Object.FindObjectsOfType<GameObject>();
        // A script that loads a scene ends the old scene's messages for this frame.
        Send(objects, load, "Start");
        if (Time.timeScale > 0f)
        {
            Send(objects, load, "FixedUpdate");
            if (load == loads)
            {
                Step();
            }
        }
        Send(objects, load, "Update");
        Input.keysDown.Clear();
        Input.buttonsDown.Clear();
    }

    // Runs frames until the condition holds, at most max of them.
    public static void Until(Func<bool> condition, int max = 300)
    {
        for (int i = 0; i < max && !condition(); i++)
        {
            Frame();
        }
    }

    private static void Send(GameObject[] objects, int load, string message)
    {
        foreach (GameObject go in objects)
        {
            if (load == loads && go.activeInHierarchy && (message != "Start" || started.Add(go)))
            {
                go.SendMessage(message);
            }
        }
    }

    // Gravity moves each body. A body that meets a solid box is pushed out along the shallowest
    // axis, loses its speed into the box and is told of the contact while it touches; one that
    // enters a trigger box sends OnTriggerEnter to that box's object.
    private static void Step()
    {
        Collider[] boxes = UnityEngine.Object.FindObjectsOfType<Collider>();
        foreach (Rigidbody body in UnityEngine.Object.FindObjectsOfType<Rigidbody>())
        {
            body.velocity += Physics.gravity * Time.fixedDeltaTime;
            body.transform.position += body.velocity * Time.fixedDeltaTime;
            Collider own = body.GetComponent<Collider>();
            foreach (Collider box in boxes)
            {
                if (box == own || box.GetComponent<Rigidbody>() != null)
                {
                    continue;
                }
                float depth = Depth(own, box, out Vector3 normal);
                if (box.isTrigger)
                {
                    if (depth <= 0f)
                    {
                        inside.Remove((own, box));
                    }
                    else if (inside.Add((own, box)))
                    {
                        box.gameObject.SendMessage("OnTriggerEnter", own);
                    }
                }
                else if (depth > -0.01f)
                {
                    body.transform.position += normal * Math.Max(depth, 0f);
                    Vector3 v = body.velocity;
                    float into = v.x * normal.x + v.y * normal.y + v.z * normal.z;
                    if (into < 0f)
                    {
                        body.velocity = v - normal * into;
                    }
                    body.gameObject.SendMessage("OnCollisionStay",
                        new Collision { contacts = new[] { new ContactPoint { normal = normal } } });
                }
            }
        }
    }

    // How deep box a reaches into box b along the shallowest axis (below 0: apart), and the
    // normal that points from b toward a along it.
    private static float Depth(Collider a, Collider b, out Vector3 normal)
    {
        float[] pa = Axes(a.transform.position), pb = Axes(b.transform.position);
        float[] sa = Axes(a.transform.localScale), sb = Axes(b.transform.localScale);
        Vector3[] units = { Vector3.right, Vector3.up, Vector3.forward };
        float least = float.PositiveInfinity;
        normal = Vector3.up;
        for (int axis = 0; axis < 3; axis++)
        {
            float depth = (Math.Abs(sa[axis]) + Math.Abs(sb[axis])) / 2f - Math.Abs(pa[axis] - pb[axis]);
            if (depth < least)
            {
                least = depth;
                normal = pa[axis] >= pb[axis] ? units[axis] : -units[axis];
            }
        }
        return least;
    }

    private static float[] Axes(Vector3 v) => new[] { v.x, v.y, v.z };
}
