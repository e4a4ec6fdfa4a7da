/*
 * Respawn details plus save and load, keyed by an integer save id.
 */
namespace GALMEZA.Game.Environment { 
interface IRespawnable {
    bool Respawn { get; }
    string Scene { get; }
    int HandlerId { get; }
    float RespawnTime { get; }
    void Save(int saveId);
    void Load(int saveId);
}
}
