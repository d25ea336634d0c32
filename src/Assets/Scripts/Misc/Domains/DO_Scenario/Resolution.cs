/// <summary>
/// Holds an integer width and height, both of which can be set after construction.
/// </summary>
public class Resolution {
    public Resolution(int width, int height) {
        Width = width;
        Height = height;
    }

    public int Width { get; set; }

    public int Height { get; set; }
}
