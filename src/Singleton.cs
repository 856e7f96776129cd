using UnityEngine;
using DallaVo;

// Singleton class is inheriting from SingletonBase<Singleton>
// to create instance of Singleton you should call <Singleton>.Instance
public sealed class Singleton : SingletonBase<Singleton>
{

    // Single depency on SingletonBase<Singleton>
    // This will prevent acidental instantiation
    // of the class using the keyword 'new'

    private Singleton() 
    {
        // Initialization code goes here
    }
}
