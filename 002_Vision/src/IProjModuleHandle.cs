/// <summary>
/// 把一个项目模块的设置应用到场景
/// </summary>
public interface IProjModuleHandle<T> where T : IProjModule
{
    void Handle(T module);
}
