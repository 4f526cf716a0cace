// TriangleStrip: texture x vertex colour, alpha x Alpha (ps_uniforms 0).
uniform vec4 ps_uniforms[1];
uniform sampler2D ps_s0;
varying vec4 vColor;
varying vec2 vTexCoord;

void main()
{
	gl_FragColor = texture2D(ps_s0, vTexCoord) * vColor * vec4(1.0, 1.0, 1.0, ps_uniforms[0].x);
}
