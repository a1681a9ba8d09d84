public class TouchLook : InputLook {
}
