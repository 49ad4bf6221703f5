/*
 * Holds one shared T, created with its parameterless constructor before Instance is first used.
 */
using System;

public class Singleton<T>
{
    public static T Instance;

    static Singleton()
    {
        if (Instance == null)
        {
            Instance = Activator.CreateInstance<T>();
        }
    }

    protected Singleton() { }
}
