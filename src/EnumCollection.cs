using UnityEngine;
using System;

///---动画类型
public enum MegaMorphAnimType
{
	Bezier,
	Hermite
}

///---XYZ轴枚举
public enum MegaAxis
{
	X,
	Y,
	Z
}

///---影响轴
public enum MegaAffect
{
	X,
	Y,
	Z,
	XY,
	XZ,
	YZ,
	XYZ,
	None
}

///---改变方式
public enum MegaAlter
{
	Offset,		///---偏移
	Scale,		///---缩放
	Both,		///---两者
}

///---吸引类型
public enum MegaAttractType
{
	Attract,	///---吸引
	Repulse,	///---排斥
	Rotate,		///---旋转
}

///---动画混合模式
public enum MegaBlendAnimMode
{
	Replace,	///---替换
	Additive,	///---叠加
}

///这些常量用于Mesh绘制
[System.Serializable]
public enum MegaCacheData
{
	Mesh,
	File,			///---文件
	Image,			///---贴图
}

///---贴图重复模式
[System.Serializable]
public enum MegaCacheRepeatMode
{
	Loop,		///---循环模式
	Clamp,		///---截取
	PingPong,	///---乒乓
}
///---途中栏目的覆盖类型
public enum MegaChannel
{
	Red,
	Green,
	Blue,
	Alpha
}
///---这个封装一个基建系统的最近面
public struct MegaCloseFace
{
	/// <summary>
	/// Mesh面的 最近的面的索引
	/// </summary>
	public int face;
	/// <summary>
	/// 到这个网格的距离
	/// </summary>
	public float dist;
}

///---扭曲类型
public	enum MegaDeformType
{
	Old,		///---旧的
	RayCast,	///---射线投射法
	NearPoint,	///---临近点法
};

///---栏目效果
public enum MegaEffectAxis
{
	X,
	Y,
	XY
}

///---落下的方式
public enum MegaFallOff
{
	Gauss,		///---高斯方式
	Linear,		///---线性方式
	Point,		///---按点方式
}

///---皮类型的建模
public enum MegaHoseSmooth
{
	SMOOTHALL,		///---光滑全部
	SMOOTHNONE,		///---不光滑
	SMOOTHSIDES,	///---光滑双方
	SMOOTHSEGS,		///---光滑片断
}
///---皮类型的建模--横截面类型枚举
public enum MegaHoseType
{
	Round,		///---圆形类型
	Rectangle,	///---矩形类型
	DSection,	///---D类型
};

///---积分方式
public enum MegaIntegrator
{
	Euler,				///---欧拉
	Verlet,				///---维莱
	VerletTimeCorrected,///---修正的维莱
	MidPoint			///---中值
}

///可用于工作任务
public enum MegaJobType
{
	Modifier,				///---修改器
	FaceNormalCalc,			///---面法
	VertexNormalCalc,		///---顶点法
	FaceTangentCalc,		///---面切线
	VertexTangentCalc		///---顶点切线
}

///---轴向类型
public enum MegaLinkSrc
{
	Position,		///---位置
	LocalPosition,	///---当地职位
	Rotation,		///---旋转
	LocalRotation,	///---角旋转
	Scale,			///---缩放
	DotRotation,	///---点旋转
	Angle,			///---角度
	RotationXY,		///---xy轴旋转
	RotationXZ,		///---xz轴旋转
	RotationYZ		///---yz轴旋转
}

///---循环模式
public enum MegaLoopMode
{
	Loop,	///---循环
	Clamp,	///---截取
	PingPong,///---反复
	None	///---不循环
}

///栏材类型
public enum MegaMeltMat
{
	Ice,		///---冰
	Glass,		///---玻璃
	Jelly,		///---果冻
	Plastic,	///---塑料
	Custom		///---习惯类型
}
///---渠道类型枚举
public enum MegaModChannel
{
	/// <summary>
	/// Flag values are powers of two so they can be combined; All sets the low 15 bits, 32767.
	/// </summary>
	None = 0,		///---无
	Verts = 1,		///---生根
	UV = 2,			///---UV贴图
	UV1 = 4,		///---UV贴图1
	UV2 = 8,		///---UV贴图2
	Normals = 16,	///---法线
	Tris = 32,		///---三角面
	Col = 64,		///---颜色
	Selection = 128,///---选项
	All = 32767,		///---全部
}

public struct MegaModContext
{
	public MegaBox3		bbox;
	public Vector3		Offset;

	public MegaModifiers mod;
	public GameObject	go;
}
///---法线类型
public  enum MegaNormType
{
	Normals,	///---法线
	Vertices,	///---顶点
	Average,	///---平均
}

///---法线方式
public enum MegaNormalMethod
{
	Unity,
	Mega
}

///---绘制模式
public enum MegaPaintMode
{
	Add,		///---加法
	Subtract,	///---减法
	Set,		///---设置
	Multiply,	///---乘法
}

///---绘制方式
public enum MegaRepeatMode
{
	Loop,
	Clamp,
	PingPong,
}

///---橡械类型
public enum MegaRubberType
{
	Custom,		///---习性类型
	SoftRubber,	///---柔性橡械
	HardRubber,	///---硬性橡械
	Jelly,		///---果冻
	SoftLatex,	///---柔软乳胶
}

///---使用baize指标修改
public enum MegaShapeBezComputeMode
{
	Old,		///---旧类型
	New			///---新类型
}

///---图像缓动类型
public enum MegaShapeEase
{
	Linear,		///---线性
	Sine		///---正弦
}

///---更新模式
public enum MegaUpdateMode
{
	Update,		///---更新
	LateUpdate,	///---后更新
	OnRender,
}

///---体积类型
public enum MegaVolumeType
{
	Box,		///---盒子
	Sphere,		///---球体
}

///---权限设定
public enum MegaWeightChannel
{
	Red,
	Green,
	Blue,
	Alpha,
	None
}

///---网格形状类型
public enum MeshShapeType
{
	Fill,		///---填充
	Tube,		///---试管
	Box,		///---盒子类型
	Ribbon,		///---大带子
}
