public interface IMyItemController : syvelinIGui3dBaseController {
    string label { get; set; }
}
