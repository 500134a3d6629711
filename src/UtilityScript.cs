/// <summary>
/// The traits of keys and goals, and the player types that each reveal one of them; values are in
/// the order the scripts' if-chains test them.
/// </summary>
public class UtilityScript {
    public enum shapeEnum { Triange, Pentagon, Cylinder, Square }
    public enum letterEnum { A, B, C, D }
    public enum colorEnum { Blue, Green, Red, Yellow }
    public enum soundEnum { sound1, sound2, sound3, sound4 }
    public enum playerType { Shape, Letter, Color, Sound }
}
